// Stand-in for the Unity engine (UnityEngine.YieldInstruction): base of what a coroutine may wait for.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
