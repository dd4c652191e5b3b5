// Stand-in for UnityEngine.AudioClip: a blank placeholder sound under the Resources folder.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
