// Stand-in for UnityEngine.AnimationEvent: a function the clip calls by name on its GameObject at a time.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		internal bool hasParameter;
	}
}
