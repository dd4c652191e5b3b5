// Stand-in for UnityEngine.Input: keys the host queues are down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly List<KeyCode> queued = new List<KeyCode>();
		internal static readonly List<KeyCode> down = new List<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}
	}
}
