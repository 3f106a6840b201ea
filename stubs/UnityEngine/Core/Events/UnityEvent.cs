// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction listener in m_listeners.ToArray())
            {
                listener();
            }
        }
    }
}
