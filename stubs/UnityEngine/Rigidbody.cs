// Stand-in for UnityEngine.Rigidbody: velocity and gravity, integrated each fixed step unless kinematic or asleep.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField]
		Vector3 rigidbodyVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		bool sleeping;

		public Vector3 velocity
		{
			set
			{
				rigidbodyVelocity = value;
				sleeping = false;
			}
		}

		public void Sleep()
		{
			sleeping = true;
			rigidbodyVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		internal void Integrate(float deltaTime)
		{
			if (isKinematic || sleeping) return;
			if (useGravity) rigidbodyVelocity += Physics.gravity * deltaTime;
			transform.position += rigidbodyVelocity * deltaTime;
		}
	}
}
