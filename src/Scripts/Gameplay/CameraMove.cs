using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public void ChangeTarget(GameObject target)
	{
		throw new System.NotImplementedException();
	}
}
