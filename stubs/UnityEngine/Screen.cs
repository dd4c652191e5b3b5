// Stand-in for UnityEngine.Screen: the size of a phone screen, read only by the debug OnGUI2 methods.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}
}
