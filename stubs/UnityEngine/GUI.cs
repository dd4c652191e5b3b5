// Stand-in for UnityEngine.GUI: immediate-mode UI, used only in the debug OnGUI2 methods the engine never calls; draws nothing.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color;

		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
