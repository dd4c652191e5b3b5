using UnityEngine;

public class Vision : MonoBehaviour
{
	public bool HasRightTarget
	{
		get { throw new System.NotImplementedException(); }
	}
}
