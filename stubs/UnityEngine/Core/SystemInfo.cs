// Stand-in for the Unity engine (UnityEngine.SystemInfo): what the device can do, set by the host or a test.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsVibration = true;
    }
}
