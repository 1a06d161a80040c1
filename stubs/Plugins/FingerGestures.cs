// Replacement for the third-party FingerGestures toolbox, written from its callers: the gesture
// settings (FingerGestures.Defaults), TBInputManager, which reads the finger from Input, raycasts
// from the main camera and sends OnFingerDown, OnFingerUp, OnFingerTap, OnFingerLongPress and
// OnDragBegin/Move/End to the object under the finger (moving a dragged rigidbody, or else
// orbiting the camera), TBTap and TBLongPress holding the finger position, and the TBDragOrbit
// camera with its target history.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	public class LongPressSettings { public float Duration = 1f; }
	public class TapSettings { public float MoveTolerance = 5f; public float MaxDelayBetweenTaps = 0.25f; }
	public class FingerSettings
	{
		public LongPressSettings LongPress = new LongPressSettings();
		public TapSettings Tap = new TapSettings();
	}
	public class DefaultSettings { public FingerSettings[] Fingers = { new FingerSettings() }; }

	public static DefaultSettings Defaults = new DefaultSettings();
}

public class TBTap : MonoBehaviour
{
	public Vector2 FingerPos;
}

public class TBLongPress : MonoBehaviour
{
	public Vector2 FingerPos;
}

public class TBInputManager : MonoBehaviour
{
	public enum DragPlaneType { UseCollider, Y }

	public bool isFileManaging;
	public bool isGrouping;
	public bool inMenu;
	public bool trackDrag = true;
	public DragPlaneType dragPlaneType = DragPlaneType.UseCollider;

	GameObject target;
	Vector2 downPos, lastPos;
	float downTime, planeY;
	bool dragging, longPressed, moveTarget;

	void Update()
	{
		FingerGestures.FingerSettings settings = FingerGestures.Defaults.Fingers[0];
		// Only the mouse position and left button are read here, as a single finger, unlike
		// FingerGestures, which also tracks touches.
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			target = Pick(pos);
			downPos = lastPos = pos;
			downTime = Time.realtimeSinceStartup;
			dragging = longPressed = false;
			Send("OnFingerDown", pos);
			return;
		}
		if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)) return;
		if (!dragging && (pos - downPos).magnitude > settings.Tap.MoveTolerance)
		{
			dragging = true;
			Rigidbody body = target != null ? target.rigidbody : null;
			moveTarget = trackDrag && body != null && body.constraints != RigidbodyConstraints.FreezeAll;
			if (moveTarget) planeY = target.transform.position.y;
			Send("OnDragBegin", pos);
		}
		if (dragging && pos != lastPos) Drag(pos);
		if (!dragging && !longPressed && Input.GetMouseButton(0) && Time.realtimeSinceStartup - downTime >= settings.LongPress.Duration)
		{
			longPressed = true;
			Send("OnFingerLongPress", pos);
		}
		lastPos = pos;
		if (Input.GetMouseButtonUp(0))
		{
			if (dragging) Send("OnDragEnd", pos);
			Send("OnFingerUp", pos);
			if (!dragging && !longPressed) Send("OnFingerTap", pos);
			target = null;
		}
	}

	void Drag(Vector2 pos)
	{
		if (moveTarget && target != null)
		{
			Vector3 a, b;
			if (PlanePoint(lastPos, out a) && PlanePoint(pos, out b))
			{
				Vector3 delta = b - a;
				target.transform.position += dragPlaneType == DragPlaneType.Y ? new Vector3(0, delta.y, 0) : new Vector3(delta.x, 0, delta.z);
				target.rigidbody.velocity = Vector3.zero;
			}
		}
		else
		{
			TBDragOrbit orbit = Camera.main != null ? Camera.main.GetComponent<TBDragOrbit>() : null;
			if (orbit != null && orbit.enabled) orbit.FingerGestures_OnDragMove(pos, pos - lastPos);
		}
		Send("OnDragMove", pos);
	}

	/// <summary>Where the finger's ray meets the drag plane: horizontal at the grab height, or upright facing the camera.</summary>
	bool PlanePoint(Vector2 screen, out Vector3 point)
	{
		Ray ray = Camera.main.ScreenPointToRay(screen);
		Vector3 n = Vector3.up, through = new Vector3(0, planeY, 0);
		if (dragPlaneType == DragPlaneType.Y)
		{
			Vector3 f = Camera.main.transform.TransformDirection(Vector3.forward);
			n = new Vector3(f.x, 0, f.z).normalized;
			through = target.transform.position;
		}
		float d = Vector3.Dot(n, ray.direction);
		point = Vector3.zero;
		if (Mathf.Abs(d) < 1e-4f) return false;
		float t = Vector3.Dot(n, through - ray.origin) / d;
		point = ray.GetPoint(t);
		return t > 0;
	}

	GameObject Pick(Vector2 pos)
	{
		RaycastHit hit;
		if (Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit)) return null;
		return hit.collider.gameObject;
	}

	void Send(string message, Vector2 pos)
	{
		if (target == null) return;
		TBTap tap = target.GetComponent<TBTap>();
		TBLongPress press = target.GetComponent<TBLongPress>();
		if (tap != null) tap.FingerPos = pos;
		if (press != null) press.FingerPos = pos;
		target.SendMessage(message);
	}
}

public class TBDragOrbit : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float yaw;
	public float pitch = 30f;
	public float minPitch = 0f;
	public float maxPitch = 80f;
	public bool clampPitchAngle = true;
	public float yawSensitivity = 0.3f;
	public float pitchSensitivity = 0.3f;
	public float lastGestureTime;

	Transform firstTarget;
	Vector3 pivot, panOffset;
	readonly List<Transform> history = new List<Transform>();

	void Awake()
	{
		firstTarget = target;
		if (target != null) pivot = target.position;
		Apply();
	}

	void LateUpdate() { Apply(); }

	void Apply()
	{
		if (clampPitchAngle) pitch = Mathf.Clamp(pitch, minPitch, maxPitch);
		Quaternion r = Quaternion.Euler(pitch, yaw, 0);
		transform.rotation = r;
		transform.position = pivot + panOffset - r * Vector3.forward * distance;
	}

	public void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		yaw += delta.x * yawSensitivity;
		pitch -= delta.y * pitchSensitivity;
		lastGestureTime = Time.time;
		Apply();
	}

	void Remember(Transform next)
	{
		if (target != null && target != next) history.Add(target);
		target = next;
	}

	public void setNewTarget(Transform t) { Remember(t); targetObject(); }
	public void setNewTargetNoFocus(Transform t) { Remember(t); }

	/// <summary>Back to the last remembered target still alive, or the first target when none is left.</summary>
	public void setPreviousTarget()
	{
		while (history.Count > 0 && history[history.Count - 1] == null) history.RemoveAt(history.Count - 1);
		if (history.Count == 0) { target = firstTarget; return; }
		target = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
	}

	public void targetObject()
	{
		if (target != null) pivot = target.position;
		Apply();
	}

	public void ResetFocus() { targetObject(); }
	public void ResetPanning() { panOffset = Vector3.zero; Apply(); }
}
