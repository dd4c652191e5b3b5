// Stand-in for UnityEngine.Collider: can be enabled, may be a trigger, belongs to the nearest rigidbody up the hierarchy.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		[SerializeField]
		bool colliderEnabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return colliderEnabled; }
			set { colliderEnabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent) {
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal abstract Rect WorldBounds();
	}
}
