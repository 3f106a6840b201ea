/*
 * Wraps one decoded server answer, turning each document into a typed object through
 * ServerObjectFactory. Hits are kept by id along with their order, and helpers are kept as a list.
 * Callers read hits by id or by position, and helpers by id, as the first of a type or as all of a
 * type. Each lookup casts with as and so never throws on a type mismatch.
 */
using System.Collections;
using System.Collections.Generic;

namespace Evrario
{
    /// <summary>
    /// The objects of one response: the hits in the server's order, and the helper objects sent
    /// with them. A lookup of the wrong type gives null.
    /// </summary>
    public class ResponseObjectHandler
    {
        private const string TYPE_KEY = "type";
        private const string ID_KEY = "id";

        /// <summary>
        /// Ids of the hits in answer order; GetHitFromIndex indexes this list, not the dictionary.
        /// </summary>
        private List<string> m_order = new List<string>();
        private Dictionary<string, ServerObjectBase> m_hits = new Dictionary<string, ServerObjectBase>();
        private List<KeyValuePair<string, ServerObjectBase>> m_helperObjects = new List<KeyValuePair<string, ServerObjectBase>>();

        /// <summary>
        /// Builds the objects from a decoded answer ({"hits": [...], "helpers": [...]}); documents
        /// of a type never registered are left out.
        /// </summary>
        public ResponseObjectHandler(Hashtable response)
        {
            foreach (KeyValuePair<string, ServerObjectBase> hit in CreateObjects(response["hits"] as ArrayList))
            {
                m_order.Add(hit.Key);
                // A repeated id replaces the earlier hit in the dictionary but appears twice in
                // the order list, so GetNumHits counts it twice.
                m_hits[hit.Key] = hit.Value;
            }
            // Helpers are stored as a list of pairs, so helpers that share an id are all kept.
            m_helperObjects = CreateObjects(response["helpers"] as ArrayList);
        }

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
            // The index has to lie within 0 to GetNumHits()-1; InventoryItemManager checks
            // GetNumHits before calling this.
            return GetHit<T>(m_order[index]);
        }

        public T GetHelperObject<T>(string key) where T : ServerObjectBase
        {
            foreach (KeyValuePair<string, ServerObjectBase> helperObject in m_helperObjects)
            {
                T typedObject = helperObject.Value as T;
                // Both the id and the type have to match, so a helper with that id but another
                // type is skipped and the search goes on.
                if (helperObject.Key == key && typedObject != null)
                {
                    return typedObject;
                }
            }
            return null;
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
            foreach (KeyValuePair<string, ServerObjectBase> helperObject in m_helperObjects)
            {
                T typedObject = helperObject.Value as T;
                if (typedObject != null)
                {
                    helperObjects.Add(typedObject);
                }
            }
            return helperObjects;
        }

        private static List<KeyValuePair<string, ServerObjectBase>> CreateObjects(ArrayList documents)
        {
            List<KeyValuePair<string, ServerObjectBase>> objects = new List<KeyValuePair<string, ServerObjectBase>>();
            // A missing section, or one that is not an array, gives an empty list, so an answer
            // without helpers still works.
            if (documents == null)
            {
                return objects;
            }

            foreach (Hashtable document in documents)
            {
                // The type name picks the class registered through ServerObjectFactory; the id is
                // only read when an object was made, and ToString turns a numeric id into text.
                ServerObjectBase serverObject = ServerObjectFactory.Create((string)document[TYPE_KEY], document);
                if (serverObject != null)
                {
                    objects.Add(new KeyValuePair<string, ServerObjectBase>(document[ID_KEY].ToString(), serverObject));
                }
            }
            return objects;
        }
    }
}
