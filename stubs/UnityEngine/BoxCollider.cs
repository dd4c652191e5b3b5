// Stand-in for UnityEngine.BoxCollider: a box with a center and size in the object's local space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Rect WorldBounds()
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			float w = Mathf.Abs(s.x), h = Mathf.Abs(s.y);
			return new Rect(c.x - w / 2, c.y - h / 2, w, h);
		}
	}
}
