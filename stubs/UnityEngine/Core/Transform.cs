// Stand-in for the Unity engine (UnityEngine.Transform): hierarchy and position, world = parent composed with local.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            // Parent scale is ignored here, while Unity scales the local position by the parent's
            // scale before rotating it.
            get { return m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation * m_localPosition; }
            set { m_localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 eulers)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(eulers);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            World.Attach(m_gameObject, parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            World.Refresh(m_gameObject, true);
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list, while Unity
            // throws its own out-of-bounds exception.
            return m_children[index];
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.m_children.Find(child => child.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            // A root reports 0 and SetSiblingIndex leaves it in place, while Unity orders root
            // objects within the scene.
            return m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Insert(Mathf.Clamp(index, 0, m_parent.m_children.Count), this);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }
    }
}
