// Stand-in for the Unity engine (UnityEngine.Coroutine): a running coroutine and the stack of its nested routines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal float m_resumeAt;
        internal int m_frame;
        internal bool m_done;
        internal bool m_stopped;
    }
}
