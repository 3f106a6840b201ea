// Stand-in for the Unity engine (UnityEngine.WaitForSeconds): waits in scaled time.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }
}
