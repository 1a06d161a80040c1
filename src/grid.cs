/*
 * Builds a square reference grid at startup from LineRenderer prefabs loaded from Resources. Two
 * major lines cross at this object's position, and minor lines are placed at _spacing steps on
 * both sides along z and along x, with the x-offset ones rotated 90 degrees about Y. Every
 * instance is kept in gridlines so ClearGrid can destroy the whole set.
 */
using UnityEngine;

public class grid : MonoBehaviour {
	public int _size;
	public float _spacing;
	public float _majorThickness;
	public float _minorThickness;
	
	/// <summary>
	/// Layout: index 0 and 1 hold the two major lines, then four blocks of numSpacedGridlines minor
	/// lines each, in this order: +z, -z, +x, -x.
	/// </summary>
	public GameObject[] gridlines;
	
	// Use this for initialization
	void Start () {
		GenerateGrid();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void GenerateGrid(){
		// The cast applies to the square root before the integer division, so _size 100 gives 10 /
		// 2 = 5 and _size 50 gives 7 / 2 = 3.
		int numGridlines = (int)Mathf.Sqrt(_size)/2;
		int numSpacedGridlines = (int)(numGridlines/_spacing);
		// With numGridlines 5 and _spacing 0.5, numSpacedGridlines is 10, so the array holds 10 *
		// 4 + 2 = 42 lines.
		gridlines = new GameObject[numSpacedGridlines * 4 + 2];
		
		gridlines[0] = (GameObject)Instantiate(Resources.Load("gridlineMajor"), transform.position, Quaternion.identity);
		gridlines[0].GetComponent<LineRenderer>().SetWidth(_majorThickness,_majorThickness);
		
		gridlines[1] = (GameObject)Instantiate(Resources.Load("gridlineMajor"), transform.position, Quaternion.Euler(new Vector3(0,90,0)));
		gridlines[1].GetComponent<LineRenderer>().SetWidth(_majorThickness,_majorThickness);

		for (int i = 1; i <= numSpacedGridlines; i++)
		{
			gridlines[(i - 1) + 2] = (GameObject)Instantiate(Resources.Load("gridlineMinor"),
					new Vector3(transform.position.x,transform.position.y,(transform.position.z) + (_spacing*i)), 
					Quaternion.identity);
			gridlines[(i - 1) + 2].GetComponent<LineRenderer>().SetWidth(_minorThickness,_minorThickness);
			
			gridlines[(i - 1) + 2 + numSpacedGridlines] = (GameObject)Instantiate(Resources.Load("gridlineMinor"), 
					new Vector3(transform.position.x,transform.position.y,(transform.position.z) - (_spacing*i)), 
					Quaternion.identity);
			gridlines[(i - 1) + 2 + numSpacedGridlines].GetComponent<LineRenderer>().SetWidth(_minorThickness,_minorThickness);
			
			gridlines[(i - 1) + 2 + numSpacedGridlines + numSpacedGridlines] = (GameObject)Instantiate(Resources.Load("gridlineMinor"), 
					new Vector3((transform.position.x) + (_spacing*i),transform.position.y,transform.position.z), 
					Quaternion.Euler(new Vector3(0,90,0)));
			gridlines[(i - 1) + 2 + numSpacedGridlines + numSpacedGridlines].GetComponent<LineRenderer>().SetWidth(_minorThickness,_minorThickness);
			
			gridlines[(i - 1) + 2 + numSpacedGridlines + numSpacedGridlines + numSpacedGridlines] = (GameObject)Instantiate(Resources.Load("gridlineMinor"), 
					new Vector3((transform.position.x) - (_spacing*i),transform.position.y,transform.position.z), 
					Quaternion.Euler(new Vector3(0,90,0)));
			gridlines[(i - 1) + 2 + numSpacedGridlines + numSpacedGridlines + numSpacedGridlines].GetComponent<LineRenderer>().SetWidth(_minorThickness,_minorThickness);
		}
		
		// Every line, major or minor, gets the same two endpoints on x, from -numGridlines to
		// +numGridlines (for example -5 to 5).
		for (int j = 0; j < gridlines.Length; j++){
			gridlines[j].GetComponent<LineRenderer>().SetPosition(0, new Vector3(-numGridlines,0,0));
			gridlines[j].GetComponent<LineRenderer>().SetPosition(1, new Vector3(numGridlines,0,0));
		}
	}
	
	public void ClearGrid(){
		for (int j = 0; j < gridlines.Length; j++){
			Destroy(gridlines[j]);
		}
	}
	
}
