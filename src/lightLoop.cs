/*
 * Uses iTween to move this object along x to 4.2 and back, over 4 seconds each way, endlessly,
 * with sine easing.
 */
using System.Collections;
using UnityEngine;

public class lightLoop : MonoBehaviour
{
	void Start()
	{
		Hashtable hash = new Hashtable();
		hash.Add("x", 4.2);
		hash.Add("time", 4);
		hash.Add("looptype", iTween.LoopType.pingPong);
		hash.Add("delay", 0);
		hash.Add("easetype", iTween.EaseType.easeInOutSine);
		iTween.MoveTo(gameObject, hash);
	}

	void Update()
	{

	}
}
