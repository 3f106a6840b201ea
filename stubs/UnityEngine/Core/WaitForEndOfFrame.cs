// Stand-in for the Unity engine (UnityEngine.WaitForEndOfFrame): resumes after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
