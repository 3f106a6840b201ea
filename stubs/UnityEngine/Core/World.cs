// Stand-in for the Unity engine: the player's world, the life cycle, coroutines, destruction and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's root objects, the running coroutines and the objects waiting to be
    /// destroyed in static lists that every method here shares. Frame drives one tick in a fixed
    /// order: Start, Update, ordinary coroutine waits, LateUpdate, end-of-frame waits, then
    /// deferred destruction. Reset empties all of these lists.
    /// </summary>
    internal static class World
    {
        internal static List<GameObject> s_roots = new List<GameObject>();
        private static List<Object> s_pendingDestroy = new List<Object>();
        private static List<Coroutine> s_coroutines = new List<Coroutine>();
        private static Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

        #region Messages

        internal static void SendMessage(Behaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                // A message written as an IEnumerator (such as Start) runs as a coroutine.
                IEnumerator routine = method.Invoke(behaviour, args.Length == 0 ? null : args) as IEnumerator;
                if (routine != null && behaviour is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)behaviour, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            string key = type.FullName + "." + message;
            MethodInfo found;
            if (!s_messages.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (method.Name == message && method.GetParameters().Length == argCount)
                        {
                            found = method;
                        }
                    }
                }
                s_messages[key] = found;
            }
            return found;
        }

        /// <summary>Brings the behaviours of an object and its children in line with their active and enabled state.</summary>
        internal static void Refresh(GameObject gameObject, bool children)
        {
            bool active = gameObject.m_inScene && !gameObject.m_destroyed && gameObject.activeInHierarchy;
            foreach (Component component in gameObject.m_components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour == null || behaviour.m_destroyed)
                {
                    continue;
                }
                if (active && !behaviour.m_awoken)
                {
                    behaviour.m_awoken = true;
                    SendMessage(behaviour, "Awake");
                }
                bool wanted = active && behaviour.m_enabled && gameObject.activeInHierarchy;
                if (wanted && !behaviour.m_onEnableSent)
                {
                    behaviour.m_onEnableSent = true;
                    SendMessage(behaviour, "OnEnable");
                }
                else if (!wanted && behaviour.m_onEnableSent)
                {
                    behaviour.m_onEnableSent = false;
                    SendMessage(behaviour, "OnDisable");
                }
                if (!gameObject.activeInHierarchy)
                {
                    StopCoroutines(behaviour);
                }
            }
            if (children)
            {
                foreach (Transform child in gameObject.m_transform.m_children.ToArray())
                {
                    Refresh(child.m_gameObject, true);
                }
            }
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in s_roots)
            {
                Collect(root, all);
            }
            return all;
        }

        private static void Collect(GameObject gameObject, List<GameObject> all)
        {
            all.Add(gameObject);
            foreach (Transform child in gameObject.m_transform.m_children)
            {
                Collect(child.m_gameObject, all);
            }
        }

        private static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> behaviours = new List<Behaviour>();
            foreach (GameObject gameObject in AllSceneObjects())
            {
                foreach (Component component in gameObject.m_components)
                {
                    if (component is Behaviour)
                    {
                        behaviours.Add((Behaviour)component);
                    }
                }
            }
            return behaviours;
        }

        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            List<Behaviour> behaviours = LiveBehaviours();
            foreach (Behaviour behaviour in behaviours)
            {
                if (!behaviour.m_destroyed && !behaviour.m_started && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            SendToStarted(behaviours, "Update");
            RunCoroutines(false);
            SendToStarted(behaviours, "LateUpdate");
            RunCoroutines(true);
            while (s_pendingDestroy.Count > 0)
            {
                Object obj = s_pendingDestroy[0];
                s_pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
        }

        private static void SendToStarted(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour behaviour in behaviours)
            {
                if (!behaviour.m_destroyed && behaviour.m_started && behaviour.isActiveAndEnabled)
                {
                    SendMessage(behaviour, message);
                }
            }
        }

        internal static void Pause(bool paused)
        {
            foreach (Behaviour behaviour in LiveBehaviours())
            {
                if (!behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    SendMessage(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_stack.Push(routine);
            s_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine coroutine in s_coroutines)
            {
                if (coroutine.m_owner == (object)owner)
                {
                    coroutine.m_stopped = true;
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            while (coroutine.m_stack.Count > 0 && !coroutine.m_stopped)
            {
                IEnumerator routine = coroutine.m_stack.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    coroutine.m_stack.Pop();
                    continue;
                }
                object wait = routine.Current;
                if (wait is IEnumerator && !(wait is CustomYieldInstruction))
                {
                    coroutine.m_stack.Push((IEnumerator)wait);
                    continue;
                }
                coroutine.m_wait = wait;
                coroutine.m_frame = Time.frameCount;
                if (wait is WaitForSeconds)
                {
                    coroutine.m_resumeAt = Time.time + ((WaitForSeconds)wait).m_seconds;
                }
                else if (wait is WaitForSecondsRealtime)
                {
                    coroutine.m_resumeAt = Time.unscaledTime + ((WaitForSecondsRealtime)wait).m_seconds;
                }
                return;
            }
            coroutine.m_done = true;
            foreach (Coroutine waiting in s_coroutines.ToArray())
            {
                if (waiting.m_wait == coroutine && !waiting.m_done && !waiting.m_stopped)
                {
                    Step(waiting);
                }
            }
        }

        private static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            object wait = coroutine.m_wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= coroutine.m_frame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= coroutine.m_resumeAt;
            }
            if (wait is WaitForSecondsRealtime)
            {
                return Time.unscaledTime >= coroutine.m_resumeAt;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).m_done || ((Coroutine)wait).m_stopped;
            }
            if (wait is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)wait).keepWaiting;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            for (int i = 0; i < s_coroutines.Count; i++)
            {
                Coroutine coroutine = s_coroutines[i];
                if (coroutine.m_owner.m_destroyed)
                {
                    coroutine.m_stopped = true;
                }
                if (!coroutine.m_done && !coroutine.m_stopped && IsReady(coroutine, endOfFrame))
                {
                    Step(coroutine);
                }
            }
            s_coroutines.RemoveAll(coroutine => coroutine.m_done || coroutine.m_stopped);
        }

        #endregion

        #region Hierarchy and destruction

        internal static void Attach(GameObject gameObject, Transform parent)
        {
            Transform transform = gameObject.m_transform;
            if (transform.m_parent != null)
            {
                transform.m_parent.m_children.Remove(transform);
            }
            else
            {
                s_roots.Remove(gameObject);
            }
            transform.m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(transform);
                SetInScene(gameObject, parent.m_gameObject.m_inScene);
            }
            else if (gameObject.m_inScene)
            {
                s_roots.Add(gameObject);
            }
        }

        private static void SetInScene(GameObject gameObject, bool inScene)
        {
            gameObject.m_inScene = inScene;
            foreach (Transform child in gameObject.m_transform.m_children)
            {
                SetInScene(child.m_gameObject, inScene);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!s_pendingDestroy.Contains(obj))
            {
                s_pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(gameObject, tree);
                foreach (GameObject member in tree)
                {
                    foreach (Component component in member.m_components.ToArray())
                    {
                        SendDestroyMessages(component);
                    }
                }
                Transform parent = gameObject.m_transform.m_parent;
                if (parent != null)
                {
                    parent.m_children.Remove(gameObject.m_transform);
                }
                s_roots.Remove(gameObject);
                foreach (GameObject member in tree)
                {
                    member.m_destroyed = true;
                    foreach (Component component in member.m_components)
                    {
                        component.m_destroyed = true;
                    }
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component)
            {
                Component component = (Component)obj;
                SendDestroyMessages(component);
                component.m_gameObject.m_components.Remove(component);
                component.m_destroyed = true;
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void SendDestroyMessages(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour == null)
            {
                return;
            }
            StopCoroutines(behaviour);
            if (behaviour.m_onEnableSent)
            {
                behaviour.m_onEnableSent = false;
                SendMessage(behaviour, "OnDisable");
            }
            if (behaviour.m_awoken)
            {
                SendMessage(behaviour, "OnDestroy");
            }
        }

        internal static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                DestroyNow(root);
            }
            s_roots.Clear();
            s_pendingDestroy.Clear();
            s_coroutines.Clear();
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Copies every instance field of the cloned components, private and non-serialized fields
        /// included, unlike Unity's Instantiate, which copies only serialized fields. Values whose
        /// types are not [Serializable], and types from the core library such as dictionaries, end
        /// up shared by reference between the original and the clone here.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, string cloneName = null)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, map, false);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).m_gameObject;
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, false);
                }
            }
            clone.name = cloneName ?? source.name + "(Clone)";
            SetInScene(clone, true);
            Attach(clone, parent);
            if (worldPositionStays && parent != null)
            {
                clone.m_transform.position = source.m_transform.position;
                clone.m_transform.rotation = source.m_transform.rotation;
            }
            Refresh(clone, true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, false, source.m_transform is RectTransform);
            clone.m_activeSelf = source.m_activeSelf;
            clone.tag = source.tag;
            map[source] = clone;
            Transform transform = clone.m_transform;
            transform.m_localPosition = source.m_transform.m_localPosition;
            transform.m_localRotation = source.m_transform.m_localRotation;
            transform.m_localScale = source.m_transform.m_localScale;
            foreach (Component component in source.m_components)
            {
                map[component] = component is Transform ? transform : clone.AddComponentSilently(component.GetType());
            }
            foreach (Transform child in source.m_transform.m_children)
            {
                GameObject childClone = CloneTree(child.m_gameObject, map);
                childClone.m_transform.m_parent = transform;
                transform.m_children.Add(childClone.m_transform);
            }
            return clone;
        }

        private static object CreateInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Copies the instance fields (base classes too, private too) except the engine's own bookkeeping.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map, bool serializedOnly)
        {
            for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (type == typeof(Behaviour))
                {
                    ((Behaviour)target).m_enabled = ((Behaviour)source).m_enabled;
                }
                if (type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(Transform))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!serializedOnly || !field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        field.SetValue(target, CloneValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CloneValue(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (value is Events.UnityEventBase || (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(value is Delegate)))
            {
                object copy = CreateInstance(type);
                CopyFields(value, copy, map, true);
                return copy;
            }
            return value;
        }

        #endregion
    }
}
