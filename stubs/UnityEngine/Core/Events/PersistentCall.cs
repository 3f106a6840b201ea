// Stand-in for the Unity engine (UnityEngine.Events): a call set up in a view, a public method by name on the target.
using System;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity calls a method of one chosen object; this calls the first matching public method on
    /// any component.
    /// </summary>
    [Serializable]
    internal class PersistentCall
    {
        public GameObject m_target;
        public string m_method;
        public string m_argJson;

        public void Invoke()
        {
            if (m_target == null)
            {
                return;
            }
            foreach (Component component in m_target.m_components)
            {
                foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == m_method && parameters.Length <= 1)
                    {
                        object[] args = parameters.Length == 0 ? null : new object[] { m_argJson == null ? null : JsonConvert.DeserializeObject(m_argJson, parameters[0].ParameterType) };
                        method.Invoke(component, args);
                        return;
                    }
                }
            }
            Debug.LogWarning("No method " + m_method + " on " + m_target.name);
        }
    }
}
