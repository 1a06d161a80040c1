// Replacement for the third-party OBJ model loader script, written from its callers: on start it
// reads the Wavefront OBJ file at objPath (v, vt, vn, and f as a, a/b, a//c or a/b/c, polygons
// fanned into triangles) into this object's mesh and, a frame later so the HUD has drawn it, clears
// the HUD's loading message; a file it can't read or parse sets the HUD's failure message and
// removes the object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class OBJ : MonoBehaviour
{
	public string objPath;

	IEnumerator Start()
	{
		GameObject hudObject = GameObject.Find("HUD");
		HUD hud = hudObject != null ? hudObject.GetComponent<HUD>() : null;
		Mesh mesh = null;
		try { mesh = Parse(File.ReadAllLines(objPath)); }
		catch (Exception) { }
		if (mesh != null) GetComponent<MeshFilter>().mesh = mesh;
		yield return null;
		if (hud != null) hud.showOBJLoadMessage = false;
		if (mesh == null)
		{
			if (hud != null) hud.showOBJLoadFailedMessage = true;
			Destroy(gameObject);
		}
	}

	/// <summary>The mesh of the file's faces, or null when it has none.</summary>
	static Mesh Parse(string[] lines)
	{
		List<Vector3> v = new List<Vector3>(), vn = new List<Vector3>();
		List<Vector2> vt = new List<Vector2>();
		List<Vector3> verts = new List<Vector3>(), normals = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> tris = new List<int>();
		Dictionary<string, int> corners = new Dictionary<string, int>();
		foreach (string raw in lines)
		{
			string[] p = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) continue;
			switch (p[0])
			{
				case "v": v.Add(new Vector3(F(p[1]), F(p[2]), F(p[3]))); break;
				case "vn": vn.Add(new Vector3(F(p[1]), F(p[2]), F(p[3]))); break;
				case "vt": vt.Add(new Vector2(F(p[1]), F(p[2]))); break;
				case "f":
					if (p.Length < 4) throw new FormatException("face with fewer than three corners");
					int[] face = new int[p.Length - 1];
					for (int i = 1; i < p.Length; i++)
					{
						if (!corners.TryGetValue(p[i], out face[i - 1]))
						{
							string[] idx = p[i].Split('/');
							verts.Add(v[Index(idx[0], v.Count)]);
							uvs.Add(idx.Length > 1 && idx[1].Length > 0 ? vt[Index(idx[1], vt.Count)] : Vector2.zero);
							normals.Add(idx.Length > 2 && idx[2].Length > 0 ? vn[Index(idx[2], vn.Count)] : Vector3.zero);
							face[i - 1] = corners[p[i]] = verts.Count - 1;
						}
					}
					for (int k = 1; k + 1 < face.Length; k++) tris.AddRange(new[] { face[0], face[k], face[k + 1] });
					break;
			}
		}
		if (tris.Count == 0) return null;
		Mesh mesh = new Mesh { name = "obj" };
		mesh.vertices = verts.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = tris.ToArray();
		return mesh;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>OBJ indices start at 1; negative ones count back from the last element read.</summary>
	static int Index(string s, int count)
	{
		int i = int.Parse(s, CultureInfo.InvariantCulture);
		return i < 0 ? count + i : i - 1;
	}
}
