/*
 * Writes every object tagged stdObject into one Wavefront OBJ file and a matching MTL file.
 * ExportOBJ builds both texts in memory, calling MeshToString and MtlToString once per object, and
 * writes the files only at the end. vertextTotal holds the count of vertices written so far.
 * MeshToString adds it to each face index, because OBJ indices count across the whole file. It
 * must be raised after each object's mesh text, not before.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Globalization;

public class ObjExporter : MonoBehaviour {
	
	public int vertextTotal;
	
	public void ExportOBJ(string pathToFile, string thisFileName) {
		
		vertextTotal = 0;
		
		string initialString = string.Empty;
		string mtlString = string.Empty;
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("stdObject");
		
		initialString += "#" + thisFileName + " " + System.DateTime.Now.ToLongDateString() + " " + System.DateTime.Now.ToLongTimeString() + "\n";
		initialString += "#OBJ exported from Sketcher 3D Pro, for support please go to http://support.example or email support@support.example\n\n";
		// Replace turns "scene.obj" into "scene.mtl" followed by a blank line. A name without
		// ".obj" is written unchanged, with no line break after it.
		initialString += "mtllib " + thisFileName.Replace(".obj", ".mtl\n\n");
		
		mtlString += "#" + thisFileName.Replace(".obj", ".mtl ") + System.DateTime.Now.ToLongDateString() + " " + System.DateTime.Now.ToLongTimeString() + "\n";
		mtlString += "#MTL Exported from Sketcher 3D Pro, for support please go to http://support.example or email support@support.example\n\n";
		mtlString += "#Counterpart OBJ file is " + thisFileName + "\n\n";
		
		foreach (GameObject go in gos){
			
			initialString += "#\n";
			initialString += "#" + go.name + "\n";
			initialString += "#\n";
			
			initialString += MeshToString(go.GetComponent<MeshFilter>(), go);
			initialString += "\n";
			
			vertextTotal += go.GetComponent<MeshFilter>().mesh.vertexCount;
			mtlString += MtlToString(go);
		}
		
		using (StreamWriter sw = new StreamWriter(pathToFile)){
			sw.Write(initialString);
			sw.Close();
		}
		
		using (StreamWriter sw = new StreamWriter(pathToFile.Replace(".obj", ".mtl"))){
			sw.Write(mtlString);
			sw.Close();
		}
	}
	
	public string MeshToString(MeshFilter mf, GameObject stdObject) {
		
		// SetTRS takes in the position, but MultiplyVector ignores translation. So only rotation
		// and scale act here, and the position is added separately below.
		Matrix4x4 trsMatrix = new Matrix4x4();
		trsMatrix.SetTRS(stdObject.transform.position, stdObject.transform.rotation, stdObject.transform.localScale);
		
		Mesh m = mf.mesh;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("g ").Append(mf.name).Append("\n");
		
		foreach(Vector3 v3 in m.vertices){
			Vector3 v3Temp = trsMatrix.MultiplyVector(v3);
			Vector3 v = new Vector3(stdObject.transform.position.x+v3Temp.x, stdObject.transform.position.y+v3Temp.y, stdObject.transform.position.z+v3Temp.z);
			
			// Negating x mirrors Unity's left-handed coordinates into the right-handed frame OBJ
			// uses.
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n",-v.x,v.y,v.z));
		}
		stringBuilder.Append("\n");
		
		foreach(Vector3 v3 in m.normals){
			Vector3 v = stdObject.transform.rotation * v3;
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "vn {0} {1} {2}\n",-v.x,v.y,v.z));
		}
		stringBuilder.Append("\n");
		
		foreach(Vector3 v in m.uv){
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n",v.x,v.y));
		}
		
		Material[] mats = stdObject.renderer.sharedMaterials;
		
		for (int j =0;j<m.subMeshCount;j++){
			stringBuilder.Append("\n");
			
			// Submesh j is paired with material j.
			stringBuilder.Append("usemtl ").Append(mats[j].name).Append("\n");
			stringBuilder.Append("usemap ").Append(mats[j].name).Append("\n");
			
			int[] tris = m.GetTriangles(j);
			
			for(int i = 0;i<tris.Length;i+=3){
				// One index serves as v, vt and vn, which needs the vertex, uv and normal arrays
				// to line up. Swapping the first two corners reverses the winding to match the
				// mirrored x. Example: with 8 earlier vertices, triangle 0,1,2 becomes f 10/10/10
				// 9/9/9 11/11/11.
				stringBuilder.Append(string.Format("f {1}/{1}/{1} {0}/{0}/{0} {2}/{2}/{2}\n", tris[i]+1+vertextTotal, tris[i+1]+1+vertextTotal, tris[i+2]+1+vertextTotal));
			}
		}
		
		return stringBuilder.ToString();
	}
	
	public string MtlToString(GameObject stdObject) {
		
		StringBuilder stringBuilder = new StringBuilder();
	
		Material[] mats = stdObject.renderer.sharedMaterials;
		
		for (int i = 0; i < mats.Length; i++){
			stringBuilder.Append(string.Format("newmtl {0}\n\n", mats[i].name));
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Ka  {0} {1} {2}\n", mats[i].color.r, mats[i].color.g, mats[i].color.b));
				
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "Kd  {0} {1} {2}\n", mats[i].color.r, mats[i].color.g, mats[i].color.b));
			
			// Specular, opacity, shininess and illumination model are fixed; only ambient and
			// diffuse come from the material colour.
			stringBuilder.Append("Ks  0.9 0.9 0.9\n");
			stringBuilder.Append("d  1.0\n");
			stringBuilder.Append("Ns  0.0\n");
			stringBuilder.Append("illum 2\n");
			stringBuilder.Append("\n");
		}
		
		return stringBuilder.ToString();
	}
	
	public void MeshToFile(MeshFilter mf, string filename, GameObject stdObject) {
		using (StreamWriter sw = new StreamWriter(filename)) 
		{
			sw.Write(MeshToString(mf, stdObject));
		}
	}
}
