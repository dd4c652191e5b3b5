// Stand-in for UnityEngine.Time: game time, advanced by the host's frame loop with a fixed step scaled by timeScale
// (0 stands game time still); realtimeSinceStartup advances by the whole step.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
