/*
 * Draws the same padded wireframe box as calculateBounds, from this object's own mesh bounds, with
 * the same eight child LineRenderers. The bounds are read once in Start or Initialise. The lines
 * are shown by enableBoundingBox, and while boundsEnabled is set they are rebuilt in LateUpdate
 * from the current transform. disableBoundingBox hides them. floor calls disableBoundingBox on
 * both this component and calculateBounds for every stdObject-tagged object, so each such object
 * is expected to carry both.
 */
using UnityEngine;

public class calculateSubBounds : MonoBehaviour {
	/// <summary>
	/// Local-space mesh bounds, fixed after Start or Initialise even if the mesh is edited later.
	/// </summary>
	Bounds bounds;
	public float maxRadius;
	
	public bool boundsEnabled;
	
	/// <summary>
	/// World-space box corners, overwritten on every refresh; the +z side is front, the +y side is
	/// top and the +x side is right.
	/// </summary>
	Vector3 topFrontLeft;
	Vector3 topFrontRight;
	Vector3 topBackLeft;
	Vector3 topBackRight;
	Vector3 bottomFrontLeft;
	Vector3 bottomFrontRight;
	Vector3 bottomBackLeft;
	Vector3 bottomBackRight;
	
	/// <summary>
	/// Top loop (facelines1), bottom loop (facelines2) and four vertical edges (sidelines1 to 4)
	/// hang under this transform.
	/// </summary>
	LineRenderer facelines1;
	LineRenderer facelines2;
	LineRenderer facelines3;
	LineRenderer facelines4;
	
	LineRenderer sidelines1;
	LineRenderer sidelines2;
	LineRenderer sidelines3;
	LineRenderer sidelines4;

	public LineRenderer boxRendererPrefab;
	public LineRenderer sideRendererPrefab;
	
	// Use this for initialization
	void Start () {
		
		MeshFilter filter = GetComponent<MeshFilter>();
		// Requires a MeshFilter on the same object; mesh hands back this object's own instance of
		// the mesh.
		bounds = filter.mesh.bounds;
		
		// Clones sit at this object's position and rotation, are children of it and start hidden.
		facelines1 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines1.transform.parent = transform;
		facelines1.enabled = false;
		
		facelines2 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines2.transform.parent = transform;
		facelines2.enabled = false;
		
		facelines3 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines3.transform.parent = transform;
		facelines3.enabled = false;
		
		facelines4 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines4.transform.parent = transform;
		facelines4.enabled = false;
		
		sidelines1 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines1.transform.parent = transform;
		sidelines1.enabled = false;
		
		sidelines2 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines2.transform.parent = transform;
		sidelines2.enabled = false;
		
		sidelines3 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines3.transform.parent = transform;
		sidelines3.enabled = false;
		
		sidelines4 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines4.transform.parent = transform;
		sidelines4.enabled = false;
		
		UpdateBoundingBox();
		
	}
	
	void UpdateBoundingBox()
	{	
		// Corner = center + extents scaled by ±1.01 per axis, then converted to world space; the
		// 1% margin keeps the lines just outside the mesh. With center (0,0,0) and extents
		// (2,1,1), bottomBackLeft is local (-2.02, -1.01, -1.01).
		topFrontRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,1.01f,1.01f)));
		topFrontLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,1.01f,1.01f)));
		topBackRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,1.01f,-1.01f)));
		topBackLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,1.01f,-1.01f)));
		
		bottomFrontRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,-1.01f,1.01f)));
		bottomFrontLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,-1.01f,1.01f)));
		bottomBackRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,-1.01f,-1.01f)));
		bottomBackLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,-1.01f,-1.01f)));
		
		// The loop reuses the first corner as its fifth point to close the rectangle; the prefabs
		// need room for five and two positions respectively.
		facelines1.SetPosition(0, topFrontRight);
		facelines1.SetPosition(1, topFrontLeft);
		facelines1.SetPosition(2, topBackLeft);
		facelines1.SetPosition(3, topBackRight);
		facelines1.SetPosition(4, topFrontRight);
		
		facelines2.SetPosition(0, bottomFrontRight);
		facelines2.SetPosition(1, bottomFrontLeft);
		facelines2.SetPosition(2, bottomBackLeft);
		facelines2.SetPosition(3, bottomBackRight);
		facelines2.SetPosition(4, bottomFrontRight);		
		
		sidelines1.SetPosition(0, topFrontRight);
		sidelines1.SetPosition(1, bottomFrontRight);

		sidelines2.SetPosition(0, topFrontLeft);
		sidelines2.SetPosition(1, bottomFrontLeft);
		
		sidelines3.SetPosition(0, topBackRight);
		sidelines3.SetPosition(1, bottomBackRight);
		
		sidelines4.SetPosition(0, topBackLeft);
		sidelines4.SetPosition(1, bottomBackLeft);	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs after all Updates, so the box tracks this frame's final transform.
		if (boundsEnabled)
		{
			UpdateBoundingBox();
		}
	}
	
	public void enableBoundingBox()
	{
		boundsEnabled = true;
		// facelines3 and facelines4 are never given points, so they stay hidden.
		facelines1.enabled = true;
		facelines2.enabled = true;
		facelines3.enabled = false;
		facelines4.enabled = false;
		
		sidelines1.enabled = true;
		sidelines2.enabled = true;
		sidelines3.enabled = true;
		sidelines4.enabled = true;
		// Sets the corners immediately rather than waiting for the next LateUpdate.
		UpdateBoundingBox();
	}
	
	public void disableBoundingBox()
	{
		// With the flag cleared, LateUpdate stops refreshing and the hidden lines keep their last
		// points.
		boundsEnabled = false;
		facelines1.enabled = false;
		facelines2.enabled = false;
		facelines3.enabled = false;
		facelines4.enabled = false;
		
		sidelines1.enabled = false;
		sidelines2.enabled = false;
		sidelines3.enabled = false;
		sidelines4.enabled = false;
	}
	
	/// <summary>
	/// Same steps as Start: rereads the bounds and builds a fresh set of eight hidden renderers.
	/// </summary>
	public void Initialise()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		bounds = filter.mesh.bounds;
		
		facelines1 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines1.transform.parent = transform;
		facelines1.enabled = false;
		
		facelines2 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines2.transform.parent = transform;
		facelines2.enabled = false;
		
		facelines3 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines3.transform.parent = transform;
		facelines3.enabled = false;
		
		facelines4 = Instantiate(boxRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		facelines4.transform.parent = transform;
		facelines4.enabled = false;
		
		sidelines1 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines1.transform.parent = transform;
		sidelines1.enabled = false;
		
		sidelines2 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines2.transform.parent = transform;
		sidelines2.enabled = false;
		
		sidelines3 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines3.transform.parent = transform;
		sidelines3.enabled = false;
		
		sidelines4 = Instantiate(sideRendererPrefab, transform.position, transform.rotation) as LineRenderer;
		sidelines4.transform.parent = transform;
		sidelines4.enabled = false;
		
		UpdateBoundingBox();
	}
	
}
