// Stand-in for the Unity engine (UnityEngine.Object): names, destruction as null, Instantiate as a deep clone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextInstanceID = 1;

        private string m_name = "";
        private int m_instanceID = s_nextInstanceID++;
        internal bool m_destroyed;

        public string name
        {
            get
            {
                Component component = this as Component;
                return component != null && component.m_gameObject != null ? component.m_gameObject.name : m_name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && component.m_gameObject != null)
                {
                    component.m_gameObject.name = value;
                }
                else
                {
                    m_name = value;
                }
            }
        }

        public int GetInstanceID()
        {
            return m_instanceID;
        }

        public override string ToString()
        {
            // For a component m_name stays empty, so this prints only the type, while Unity shows
            // the GameObject's name.
            return m_name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return m_instanceID;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_destroyed;
            bool bNull = (object)b == null || b.m_destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                World.DestroyLater(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
            {
                World.DestroyNow(obj);
            }
        }

        /// <summary>
        /// Empty here, while Unity moves the object to a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)World.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)World.Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)World.Clone(original, parent, worldPositionStays);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in FindObjectsOfType<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in World.AllSceneObjects())
            {
                if (gameObject.activeInHierarchy)
                {
                    if (gameObject is T)
                    {
                        found.Add(gameObject as T);
                    }
                    foreach (Component component in gameObject.m_components)
                    {
                        if (component is T)
                        {
                            found.Add(component as T);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }
}
