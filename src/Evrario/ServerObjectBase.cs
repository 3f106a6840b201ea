/*
 * Fills objects of this class and its subclasses from decoded JSON tables. Each instance has its
 * own map from server key to field, which the constructor builds by calling the virtual
 * AddMappings. SetData walks that map and passes each value that is present to ConvertValue.
 * ConvertValue recurses into nested server objects, arrays and Dictionary fields, so one Hashtable
 * builds a whole tree of objects. Print writes the object to the debug log as Json.NET output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Core.Debugging;
using Newtonsoft.Json;

namespace Evrario
{
    /// <summary>
    /// A server object is filled from decoded JSON through its mapping table: each server key
    /// names the field it fills. Subclasses declare the table in AddMappings.
    /// </summary>
    [Serializable]
    public class ServerObjectBase
    {
        /// <summary>
        /// NonSerialized keeps the key table out of binary serialization. Field initializers run
        /// before any constructor body, so this dictionary already exists when the base constructor
        /// calls AddMappings.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, FieldInfo> m_mappings = new Dictionary<string, FieldInfo>();

        public ServerObjectBase()
        {
            // AddMappings is virtual, so a subclass override runs here, before the subclass's own
            // constructor body has run.
            AddMappings();
        }

        protected virtual void AddMappings()
        {
        }

        /// <summary>
        /// Maps a server key to the field named by the lambda, e.g. () => this.balances.
        /// </summary>
        protected void AddMapping<T>(string key, Expression<Func<T>> field, bool isRequired = false)
        {
            // The lambda body must be a plain field access such as () => this.balances. A property
            // or computed expression makes one of these two casts throw.
            MemberExpression member = (MemberExpression)field.Body;
            // Indexer assignment means that mapping the same key twice keeps the last field.
            m_mappings[key] = (FieldInfo)member.Member;
        }

        public virtual bool IsNewer(ServerObjectBase serverObjectBase)
        {
            return true;
        }

        public void Print(string prefix, EvrarioDebug.Flags flag)
        {
            Debugger.Log("[" + flag + "] " + prefix + JsonConvert.SerializeObject(this), Debugger.Severity.MESSAGE);
        }

        /// <summary>
        /// Fills the mapped fields from a decoded JSON object (see JSON.JsonDecode). Keys that are
        /// absent leave their field as it is.
        /// </summary>
        public void SetData(Hashtable data)
        {
            foreach (KeyValuePair<string, FieldInfo> mapping in m_mappings)
            {
                if (data.ContainsKey(mapping.Key))
                {
                    FieldInfo field = mapping.Value;
                    // A key that is present with a JSON null still writes: a value-type field gets
                    // its default and a reference field gets null.
                    field.SetValue(this, ConvertValue(data[mapping.Key], field.FieldType));
                }
            }
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            // A nested server object is built with its parameterless constructor, so its mappings
            // exist before SetData runs. The value must be a Hashtable.
            if (typeof(ServerObjectBase).IsAssignableFrom(type))
            {
                ServerObjectBase serverObject = (ServerObjectBase)Activator.CreateInstance(type);
                serverObject.SetData((Hashtable)value);
                return serverObject;
            }

            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                // An array field expects an ArrayList, as JSON.JsonDecode produces. Each element
                // is converted by the same rules, so a JSON [1,2] becomes an int[] of length 2.
                ArrayList list = (ArrayList)value;
                Array array = Array.CreateInstance(elementType, list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    array.SetValue(ConvertValue(list[i], elementType), i);
                }
                return array;
            }

            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                Type[] arguments = type.GetGenericArguments();
                // Keys arrive as strings and also pass through ConvertValue. A Dictionary<int, T>
                // therefore gets its keys through Convert.ChangeType.
                if (definition == typeof(Dictionary<,>))
                {
                    IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in (Hashtable)value)
                    {
                        dictionary.Add(ConvertValue(entry.Key, arguments[0]), ConvertValue(entry.Value, arguments[1]));
                    }
                    return dictionary;
                }
            }

            // A value that already has the field's type, such as a string for a string field, is
            // stored as it is.
            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            // Anything else is converted with the invariant culture, for example a decoded int
            // into a float field. A value that cannot be converted or is out of range makes
            // ChangeType throw.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
