// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnableSent;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    if (m_gameObject != null)
                    {
                        World.Refresh(m_gameObject, false);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }
}
