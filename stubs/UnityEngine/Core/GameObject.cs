// Stand-in for the Unity engine (UnityEngine.GameObject): name, tag, active state, components, children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            m_inScene = inScene;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
            {
                World.s_roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any tag is accepted here, while Unity throws when the tag is not defined in the
            // project's tag list.
            set { m_tag = value; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                World.Refresh(this, true);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = AddComponentSilently(type);
            World.Refresh(this, false);
            return component;
        }

        internal Component AddComponentSilently(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectComponents(found, true, includeInactive);
            return found.ToArray();
        }

        private void CollectComponents<T>(List<T> found, bool children, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            if (children)
            {
                foreach (Transform child in m_transform.m_children)
                {
                    child.m_gameObject.CollectComponents(found, true, includeInactive);
                }
            }
        }

        /// <summary>
        /// Only an exact name match counts here, while Unity also reads a name containing '/' as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in World.AllSceneObjects())
            {
                if (gameObject.activeInHierarchy && gameObject.name == name)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }
}
