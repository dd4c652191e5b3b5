// Stand-in for UnityEngine.YieldInstruction and WaitForSeconds: what a coroutine waits for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
