/*
 * Keeps this object under the mouse pointer, 5 units in front of the main camera, every frame.
 */
using UnityEngine;

public class mousePatricles : MonoBehaviour
{
	private Transform particleSystemTransform;
	public ParticleEmitter mouseTrail;

	private float distanceToScreen = 5;

	void Start()
	{
	}

	void Update()
	{
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceToScreen));
	}
}
