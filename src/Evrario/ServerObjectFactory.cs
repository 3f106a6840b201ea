using System;
using System.Collections;
using System.Collections.Generic;

namespace Evrario
{
    /// <summary>
    /// Turns the type names the server sends into server object classes.
    /// </summary>
    public static class ServerObjectFactory
    {
        private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static void RegisterType<T>(string typeName) where T : ServerObjectBase, new()
        {
            s_types[typeName] = typeof(T);
        }

        /// <summary>
        /// Returns null for a type name that was never registered.
        /// </summary>
        public static ServerObjectBase Create(string typeName, Hashtable data)
        {
            Type type;
            if (!s_types.TryGetValue(typeName, out type))
            {
                return null;
            }

            ServerObjectBase serverObject = (ServerObjectBase)Activator.CreateInstance(type);
            serverObject.SetData(data);
            return serverObject;
        }
    }
}
