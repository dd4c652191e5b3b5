// Stand-in for UnityEngine.Quaternion: kept as Euler angles, since the game only sets and copies rotations.
namespace UnityEngine
{
	public struct Quaternion
	{
		Vector3 angles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public Vector3 eulerAngles
		{
			get { return angles; }
		}

		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion q = new Quaternion();
			q.angles = euler;
			return q;
		}
	}
}
