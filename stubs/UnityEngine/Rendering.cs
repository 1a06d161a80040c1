// Stand-in for the Unity engine's rendering types. Nothing is drawn: renderers, materials, meshes,
// line renderers and textures hold their data; the camera projects with a 60 degree field of view
// on the 1280x800 screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are dropped in this stub; Unity's Texture2D keeps them in its width and
		/// height properties.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		List<int[]> submeshes = new List<int[]>();

		public int vertexCount { get { return vertices.Length; } }
		public int subMeshCount { get { return submeshes.Count; } }
		public int[] triangles { get { return submeshes.SelectMany(s => s).ToArray(); } set { submeshes = new List<int[]> { value }; } }
		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = vertices[0], max = vertices[0];
				foreach (Vector3 v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
				return Bounds.FromMinMax(min, max);
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Behaviour
	{
		public Material[] sharedMaterials = new Material[1];

		public Material material
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}

		/// <summary>The world box around the object's mesh.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				return WorldBox(transform, f != null && f.mesh != null ? f.mesh.bounds : new Bounds(Vector3.zero, Vector3.zero));
			}
		}

		internal static Bounds WorldBox(Transform t, Bounds local)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = t.TransformPoint(c);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
			return Bounds.FromMinMax(min, max);
		}
	}

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		public Vector3[] positions = new Vector3[0];

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		/// <summary>
		/// An index past the end grows the array in this stub; Unity logs an error instead and
		/// needs the position count set first.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class ParticleEmitter : Component { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get { return Engine.SceneObjects().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The camera-space direction through a screen point (origin bottom left), at depth 1.</summary>
		Vector3 Through(Vector3 p)
		{
			return new Vector3((p.x / Screen.width * 2f - 1f) * TanHalf * Aspect, (p.y / Screen.height * 2f - 1f) * TanHalf, 1f);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.rotation * Through(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.rotation * (Through(p) * p.z); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (Math.Abs(l.z) < 1e-6f) l.z = 1e-6f;
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width, (l.y / (l.z * TanHalf) + 1f) * 0.5f * Screen.height, l.z);
		}
	}
}
