// Stand-in for the Unity engine (UnityEngine.Resources): JSON views and assets under <base>/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object loaded;
            if (!s_loaded.TryGetValue(path, out loaded))
            {
                // Only a .json file in the Resources folder beside the program is read, while
                // Unity merges every Resources folder of the project.
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }
                loaded = ViewLoader.Load(JObject.Parse(File.ReadAllText(file)), path);
                s_loaded[path] = loaded;
            }
            return loaded;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Convert(Load(path), typeof(T)) as T;
        }

        /// <summary>A loaded prefab answers for a component type with that component of its root.</summary>
        internal static Object Convert(Object loaded, Type type)
        {
            GameObject gameObject = loaded as GameObject;
            if (gameObject != null && typeof(Component).IsAssignableFrom(type))
            {
                return gameObject.GetComponent(type);
            }
            return type.IsInstanceOfType(loaded) ? loaded : null;
        }

        internal static void Reset()
        {
            foreach (Object loaded in s_loaded.Values)
            {
                World.DestroyNow(loaded);
            }
            s_loaded.Clear();
        }
    }
}
