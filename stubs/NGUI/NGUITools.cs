// Stand-in for NGUI 2.x NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	// The component of type T on the object or on its nearest parent that has one.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}
