// Stand-in for the Unity engine: builds prefabs and assets from the JSON views that Resources.Load reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Turns a JSON view into either a GameObject tree or a single asset object, setting components
    /// and fields by reflection from the JSON properties. References to GameObjects or components
    /// inside the tree, including UnityEvent call targets, are queued in m_references and resolved
    /// only after the whole tree is built, so a path may name an object that is declared later in
    /// the JSON.
    /// </summary>
    internal class ViewLoader
    {
        private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        private GameObject m_root;
        private List<Action> m_references = new List<Action>();

        internal static Object Load(JObject json, string path)
        {
            ViewLoader loader = new ViewLoader();
            Object loaded;
            if (json["type"] != null)
            {
                loaded = (Object)Activator.CreateInstance(FindType((string)json["type"]), true);
                loader.SetFields(loaded, json);
            }
            else
            {
                loader.m_root = loader.Build(json, null);
                loaded = loader.m_root;
            }
            if (string.IsNullOrEmpty(loaded.name))
            {
                loaded.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            foreach (Action resolve in loader.m_references)
            {
                resolve();
            }
            return loaded;
        }

        private static Type FindType(string name)
        {
            Type type;
            if (!s_types.TryGetValue(name, out type))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = type ?? assembly.GetType(name);
                }
                if (type == null)
                {
                    throw new InvalidOperationException("Resources: no type " + name);
                }
                s_types[name] = type;
            }
            return type;
        }

        private GameObject Build(JObject json, Transform parent)
        {
            JArray components = json["components"] as JArray ?? new JArray();
            bool rect = false;
            foreach (JToken component in components)
            {
                rect |= (string)component["type"] == "UnityEngine.RectTransform";
            }
            GameObject gameObject = new GameObject((string)json["name"] ?? "", false, rect);
            gameObject.m_activeSelf = json["active"] == null || (bool)json["active"];
            if (json["tag"] != null)
            {
                gameObject.tag = (string)json["tag"];
            }
            if (parent != null)
            {
                World.Attach(gameObject, parent);
            }
            foreach (JObject component in components)
            {
                Type type = FindType((string)component["type"]);
                object target = typeof(Transform).IsAssignableFrom(type) ? gameObject.m_transform : gameObject.AddComponentSilently(type);
                SetFields(target, component);
            }
            foreach (JObject child in json["children"] as JArray ?? new JArray())
            {
                Build(child, gameObject.m_transform);
            }
            return gameObject;
        }

        private void SetFields(object target, JObject json)
        {
            foreach (JProperty property in json.Properties())
            {
                if (property.Name == "type")
                {
                    continue;
                }
                FieldInfo field = FindField(target.GetType(), property.Name);
                if (field != null)
                {
                    object fieldTarget = target;
                    FieldInfo setField = field;
                    SetValue(property.Value, field.FieldType, field.GetValue(target), value => setField.SetValue(fieldTarget, value));
                    continue;
                }
                PropertyInfo member = target.GetType().GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (member == null || !member.CanWrite)
                {
                    throw new InvalidOperationException("Resources: " + target.GetType().FullName + " has no field " + property.Name);
                }
                object propertyTarget = target;
                SetValue(property.Value, member.PropertyType, member.CanRead ? member.GetValue(target) : null, value => member.SetValue(propertyTarget, value));
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>Converts a JSON value to the given type and hands it to set, at once or, for references inside the tree, once the tree exists.</summary>
        private void SetValue(JToken token, Type type, object current, Action<object> set)
        {
            if (token.Type == JTokenType.Null)
            {
                set(null);
            }
            else if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                UnityEventBase unityEvent = (UnityEventBase)(current ?? Activator.CreateInstance(type));
                foreach (JObject call in (JArray)token)
                {
                    PersistentCall persistent = new PersistentCall();
                    persistent.m_method = (string)call["method"];
                    persistent.m_argJson = call["arg"] == null ? null : call["arg"].ToString(Formatting.None);
                    string target = (string)call["target"] ?? "";
                    m_references.Add(() => persistent.m_target = Resolve(target, typeof(GameObject)) as GameObject);
                    unityEvent.m_persistentCalls.Add(persistent);
                }
                set(unityEvent);
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                string path = (string)token;
                if (path.StartsWith("res:"))
                {
                    set(Resources.Convert(Resources.Load(path.Substring(4)), type));
                }
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    m_references.Add(() => set(Resolve(path, type)));
                }
                else
                {
                    // An asset reference without the res: prefix gives a new, empty object of the
                    // field's type whose only content is the path, used as its name; in Unity the
                    // field would hold the real asset.
                    Object placeholder = (Object)Activator.CreateInstance(type, true);
                    placeholder.name = path;
                    set(placeholder);
                }
            }
            else if (type.IsArray)
            {
                JArray items = (JArray)token;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    SetValue(items[i], type.GetElementType(), null, value => array.SetValue(value, index));
                }
                set(array);
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                JArray items = (JArray)token;
                IList list = (IList)Activator.CreateInstance(type);
                Type itemType = type.GetGenericArguments()[0];
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    list.Add(itemType.IsValueType ? Activator.CreateInstance(itemType) : null);
                    SetValue(items[i], itemType, null, value => list[index] = value);
                }
                set(list);
            }
            else if (type.IsEnum)
            {
                set(token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token));
            }
            else if (token.Type == JTokenType.Object && type != typeof(string))
            {
                object value = current ?? Activator.CreateInstance(type, true);
                SetFields(value, (JObject)token);
                set(value);
            }
            else
            {
                set(token.ToObject(type));
            }
        }

        /// <summary>A path inside the view ("" for the root): the object, or the component of the wanted type on it.</summary>
        private Object Resolve(string path, Type type)
        {
            Transform found = path == "" ? m_root.m_transform : m_root.m_transform.Find(path);
            if (found == null)
            {
                Debug.LogWarning("Resources: no object " + path + " in " + m_root.name);
                return null;
            }
            return type == typeof(GameObject) ? found.m_gameObject : found.m_gameObject.GetComponent(type);
        }
    }
}
