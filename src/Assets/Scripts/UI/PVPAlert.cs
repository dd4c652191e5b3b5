using UnityEngine;

// The PVP arena's hint on the map: showArrow shows or hides its pointing arrow.
public class PVPAlert : MonoBehaviour
{
	[SerializeField]
	private GameObject arrow;

	public bool showArrow
	{
		set { arrow.SetActiveRecursively(value); }
	}
}
