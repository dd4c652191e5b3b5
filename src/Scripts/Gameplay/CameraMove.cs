using UnityEngine;

// Keeps the camera over its target along the lane; the tutorial turns it to an enemy or an ally, and off while its popup
// moves the camera itself.
public class CameraMove : MonoBehaviour
{
	public Transform target;

	public void ChangeTarget(GameObject target)
	{
		this.target = target.transform;
	}

	private void LateUpdate()
	{
		if (target)
		{
			transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
		}
	}
}
