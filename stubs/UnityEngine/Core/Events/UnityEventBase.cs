// Stand-in for the Unity engine (UnityEngine.Events.UnityEventBase): persistent calls from views.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_persistentCalls = new List<PersistentCall>();

        internal void InvokePersistent()
        {
            foreach (PersistentCall call in m_persistentCalls.ToArray())
            {
                call.Invoke();
            }
        }
    }
}
