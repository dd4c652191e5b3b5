// Stand-in for UnityEngine.Camera: a component; the main camera is the enabled one tagged MainCamera.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera mainCamera
		{
			get
			{
				foreach (GameObject go in Engine.AllSceneObjects()) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}
}
