// Stand-in for UnityEngine.NetworkReachability: the device's connection, a fact the host sets.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}
}
