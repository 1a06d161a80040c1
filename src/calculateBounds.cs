/*
 * Draws a wireframe box around this object's mesh bounds with eight child LineRenderers cloned
 * from two prefabs: closed loops for the top and bottom faces and four vertical edges. Start or
 * Initialise reads the bounds once, creates the renderers hidden and computes the corners.
 * enableBoundingBox shows them and sets boundsEnabled, so LateUpdate rebuilds the corners every
 * frame and follows any move, turn or scale of the transform. disableBoundingBox hides them and
 * stops those updates; floor calls it on each stdObject-tagged object.
 */
using UnityEngine;

public class calculateBounds : MonoBehaviour {
	/// <summary>
	/// Bounds in mesh-local space, captured once; later changes to the mesh vertices are not picked
	/// up until Initialise runs again.
	/// </summary>
	Bounds bounds;
	public float maxRadius;
	
	public bool boundsEnabled;
	
	/// <summary>
	/// World-space corners, rebuilt by UpdateBoundingBox; in mesh space front means +z, top means
	/// +y and right means +x.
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
	/// facelines1 traces the top loop and facelines2 the bottom loop; sidelines1 to 4 each join a
	/// top corner to the bottom corner beneath it.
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
		// This object must carry a MeshFilter; reading mesh rather than sharedMesh gives this
		// object its own mesh instance.
		bounds = filter.mesh.bounds;
		
		// Each clone starts at this object's pose and is parented to it, so it is destroyed along
		// with it; it stays disabled until enableBoundingBox.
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
		// Each corner is the center plus the extents with each axis's sign chosen for that corner,
		// padded by 1% and then taken to world space. Example: center (0,1,0) and extents (1,1,2)
		// give a local topFrontRight of (1.01, 2.01, 2.02) before TransformPoint.
		topFrontRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,1.01f,1.01f)));
		topFrontLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,1.01f,1.01f)));
		topBackRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,1.01f,-1.01f)));
		topBackLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,1.01f,-1.01f)));
		
		bottomFrontRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,-1.01f,1.01f)));
		bottomFrontLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,-1.01f,1.01f)));
		bottomBackRight = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(1.01f,-1.01f,-1.01f)));
		bottomBackLeft = transform.TransformPoint(bounds.center + Vector3.Scale(bounds.extents, new Vector3(-1.01f,-1.01f,-1.01f)));
		
		// Five points close the rectangle by returning to the first corner, so the box prefab must
		// allow at least five positions and the side prefab at least two.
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
		// LateUpdate runs after every Update, so any move or scaling done in Update this frame is
		// already in the transform.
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
		// Refreshes at once so the lines don't show the corners from when the box was last hidden.
		UpdateBoundingBox();
	}
	
	public void disableBoundingBox()
	{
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
	/// Repeats Start's setup, rereading the bounds and creating a new set of eight hidden renderers
	/// whose references replace the current ones.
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
