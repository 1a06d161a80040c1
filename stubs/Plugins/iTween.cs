// Replacement for the third-party iTween tweening script, written from its callers: MoveTo with a
// Hashtable (x, time, delay, easetype, looptype) or with a point and a time, Defaults.easeType, and
// the easeInOutSine and spring curves. The tween is a component on the moved object that moves it
// each frame in scaled time; pingPong goes back and forth forever.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, spring }
	public enum LoopType { none, pingPong }

	public static class Defaults
	{
		public static EaseType easeType = EaseType.easeInOutSine;
	}

	Vector3 from, to;
	bool setX, setY, setZ, moving;
	float time = 1f, delay, elapsed;
	EaseType easeType;
	LoopType loopType;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Begin(target);
		t.setX = args.Contains("x"); t.setY = args.Contains("y"); t.setZ = args.Contains("z");
		Vector3 p = target.transform.position;
		t.to = new Vector3(t.setX ? Convert.ToSingle(args["x"]) : p.x, t.setY ? Convert.ToSingle(args["y"]) : p.y, t.setZ ? Convert.ToSingle(args["z"]) : p.z);
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype")) t.easeType = (EaseType)args["easetype"];
		if (args.Contains("looptype")) t.loopType = (LoopType)args["looptype"];
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween t = Begin(target);
		t.setX = t.setY = t.setZ = true;
		t.to = position;
		t.time = time;
	}

	/// <summary>A new tween replaces any still running on the object.</summary>
	static iTween Begin(GameObject target)
	{
		foreach (iTween old in target.GetComponents<iTween>()) { old.enabled = false; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.easeType = Defaults.easeType;
		return t;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			// Overshoots the end, swings back and settles on it.
			case EaseType.spring: return 1f - (1f - t) * (1f - t) * Mathf.Cos(2.5f * Mathf.PI * t);
			default: return t;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!moving)
		{
			moving = true;
			from = transform.position;
			to = new Vector3(setX ? to.x : from.x, setY ? to.y : from.y, setZ ? to.z : from.z);
		}
		float t = time > 0 ? (elapsed - delay) / time : 1f;
		if (t >= 1f && loopType == LoopType.pingPong)
		{
			Vector3 s = from; from = to; to = s;
			elapsed = delay + (t - 1f) * time;
			t = elapsed > delay ? (elapsed - delay) / time : 0f;
		}
		transform.position = from + (to - from) * Ease(easeType, Mathf.Clamp01(t));
		if (t >= 1f) Destroy(this);
	}
}
