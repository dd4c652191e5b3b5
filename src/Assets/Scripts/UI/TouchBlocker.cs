using UnityEngine;

public class TouchBlocker : MonoBehaviour
{
	/// <summary>
	/// Destroy is deferred to the end of the frame, so this object lasts only until its first
	/// Update finishes.
	/// </summary>
	void Update()
	{
		// get rid of it
		Destroy(gameObject);
	}
}
