// Stand-in for Runtime Mesh Batcher (asset-store library, not on NuGet): merges the meshes of the tagged objects into
// one new object and turns off the originals' renderers; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class RuntimeMeshBatcher
{
	// Returns the new parent object, or null when no active object matches. The grid settings are not used.
	public static GameObject CombineMeshes(bool processObjectsByTag = true, string rmbTag = "Batcher", bool processObjectsByLayer = false, int rmbLayer = 0,
		bool destroyOriginalObjects = false, bool keepOriginalObjectReferences = false, bool combineByGrid = false, MeshBatcherGridType gridType = MeshBatcherGridType.Grid2D)
	{
		List<GameObject> found = new List<GameObject>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (GameObject root in EngineLoop.Scene)
			Gather(root.transform, processObjectsByTag, rmbTag, processObjectsByLayer, rmbLayer, found, seen);
		if (found.Count == 0) return null;

		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (GameObject go in found)
		{
			MeshFilter filter = go.GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
			{
				Mesh m = filter.sharedMesh;
				int first = vertices.Count;
				foreach (Vector3 v in m.vertices) vertices.Add(go.transform.TransformPoint(v));
				foreach (Vector3 n in m.normals) normals.Add(go.transform.TransformDirection(n));
				uv.AddRange(m.uv);
				foreach (int i in m.triangles) triangles.Add(first + i);
			}
			if (destroyOriginalObjects)
				Object.Destroy(go);
			else
				foreach (Renderer r in go.GetComponents<Renderer>()) r.enabled = false;
		}

		GameObject combined = new GameObject("Combined Meshes");
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.Count == vertices.Count ? normals.ToArray() : new Vector3[0];
		mesh.uv = uv.Count == vertices.Count ? uv.ToArray() : new Vector2[0];
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		combined.AddComponent<MeshFilter>().sharedMesh = mesh;
		combined.AddComponent<MeshRenderer>();
		return combined;
	}

	// The object and its children, active ones only, that carry the tag or (when asked) the layer.
	static void Gather(Transform t, bool byTag, string tag, bool byLayer, int layer, List<GameObject> found, HashSet<GameObject> seen)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy || !seen.Add(go)) return;
		if (byTag && go.tag == tag || byLayer && go.layer == layer) found.Add(go);
		for (int i = 0; i < t.childCount; i++)
			Gather(t.GetChild(i), byTag, tag, byLayer, layer, found, seen);
	}
}
