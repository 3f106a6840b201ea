// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent<T0>).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> listener in m_listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
