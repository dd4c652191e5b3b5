// Stand-in for UnityEngine.Application: LoadLevel records the level and clears the scene (but DontDestroyOnLoad objects);
// OpenURL records the address; the connection is a device fact the host sets (not reachable unless set).
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; private set; }
		public static string lastOpenedURL { get; private set; }
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

		internal static void Reset()
		{
			loadedLevelName = "";
			lastOpenedURL = null;
			internetReachability = NetworkReachability.NotReachable;
		}

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Engine.LoadLevel(name);
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
		}
	}
}
