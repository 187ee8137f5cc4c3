// Stand-in for NGUI's NGUITools (asset-store GUI library, not on NuGet): turning objects on and off and making a
// prefab instance under a parent.
using UnityEngine;

public static class NGUITools
{
	// A null object is left alone (the game passes the label of a button that has none).
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
	}

	// An instance of the prefab (components and children), under the parent when there is one, at its origin with
	// scale 1 and on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		if (parent != null)
		{
			t.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}
}
