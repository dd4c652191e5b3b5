// Stand-in for UnityEngine.Collision: what a collision message carries.
namespace UnityEngine
{
	public class Collision
	{
		internal Collider other;

		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public Rigidbody rigidbody { get { return other.attachedRigidbody; } }
	}
}
