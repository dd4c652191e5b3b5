using UnityEngine;

public class PVPAlert : MonoBehaviour
{
	public bool showArrow;
}
