// Stand-in for NGUI's NGUITools.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.SetActive (state);
	}

	public static void SetActiveSelf (GameObject go, bool state)
	{
		go.SetActive (state);
	}

	/// <summary>
	/// Real NGUI also resets the child's local position, rotation and scale and copies the parent's
	/// layer; this stub keeps the prefab's position.
	/// </summary>
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject child = Object.Instantiate (prefab);
		child.transform.parent = parent.transform;
		return child;
	}
}
