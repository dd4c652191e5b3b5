// Stand-in for UnityEngine.Time: game time, advanced by the host's frame loop with a fixed step.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
	}
}
