// Stand-in for the Unity engine (UnityEngine.WaitForSecondsRealtime): waits in unscaled time.
namespace UnityEngine
{
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            m_seconds = seconds;
        }
    }
}
