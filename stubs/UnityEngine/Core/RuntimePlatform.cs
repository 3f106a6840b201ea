// Stand-in for the Unity engine (UnityEngine.RuntimePlatform).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }
}
