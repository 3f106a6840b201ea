using System.Collections.Generic;

namespace Evrario
{
    /// <summary>
    /// The objects of one response: the hits in the server's order, and the helper objects sent
    /// with them. A lookup of the wrong type gives null.
    /// </summary>
    public class ResponseObjectHandler
    {
        private List<string> m_order = new List<string>();
        private Dictionary<string, ServerObjectBase> m_hits = new Dictionary<string, ServerObjectBase>();
        private Dictionary<string, ServerObjectBase> m_helperObjects = new Dictionary<string, ServerObjectBase>();

        public int GetNumHits()
        {
            return m_order.Count;
        }

        public string[] GetOrder()
        {
            return m_order.ToArray();
        }

        public T GetHit<T>(string key) where T : ServerObjectBase
        {
            ServerObjectBase hit;
            m_hits.TryGetValue(key, out hit);
            return hit as T;
        }

        public T GetHitFromIndex<T>(int index) where T : ServerObjectBase
        {
            return GetHit<T>(m_order[index]);
        }

        public T GetHelperObject<T>(string key) where T : ServerObjectBase
        {
            ServerObjectBase helperObject;
            m_helperObjects.TryGetValue(key, out helperObject);
            return helperObject as T;
        }

        /// <summary>
        /// The first helper object of the type.
        /// </summary>
        public T GetHelperObject<T>() where T : ServerObjectBase
        {
            List<T> helperObjects = GetHelperObjects<T>();
            return helperObjects.Count > 0 ? helperObjects[0] : null;
        }

        public List<T> GetHelperObjects<T>() where T : ServerObjectBase
        {
            List<T> helperObjects = new List<T>();
            foreach (ServerObjectBase helperObject in m_helperObjects.Values)
            {
                T typedObject = helperObject as T;
                if (typedObject != null)
                {
                    helperObjects.Add(typedObject);
                }
            }
            return helperObjects;
        }
    }
}
