// Stand-in for UnityEngine.Collision: what a collision message carries.
namespace UnityEngine
{
	public class Collision
	{
		internal Collider other;

		public GameObject gameObject { get { return other.gameObject; } }
	}
}
