using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// One instance per T: the one in the scene, else one made from the prefab "Prefabs/" + type
    /// name when that resource exists, else one on a new GameObject named after the type. Init runs
    /// once per instance as it becomes the instance.
    /// </summary>
    public class MonoSingleton<T> : BaseBehaviour where T : MonoSingleton<T>
    {
        private const string PREFAB_FOLDER = "Prefabs/";

        private static T s_instance;

        private bool m_initialised;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    T found = FindObjectOfType<T>();
                    SetInstance(found != null ? found : Create<T>());
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Makes a U the instance of T when there is none yet, e.g. a project subclass of a shared
        /// manager.
        /// </summary>
        public static U GetTypedInstance<U>() where U : T
        {
            if (s_instance == null)
            {
                U found = FindObjectOfType<U>();
                SetInstance(found != null ? found : Create<U>());
            }

            return s_instance as U;
        }

        private static U Create<U>() where U : T
        {
            GameObject prefab = Resources.Load<GameObject>(PREFAB_FOLDER + typeof(U).Name);

            if (prefab != null)
            {
                return Instantiate(prefab).GetComponent<U>();
            }

            return new GameObject(typeof(U).Name).AddComponent<U>();
        }

        private static void SetInstance(T instance)
        {
            s_instance = instance;

            if (!instance.m_initialised)
            {
                instance.m_initialised = true;
                instance.Init();
            }
        }

        /// <summary>
        /// Reading Instance creates the singleton; this gives that read a statement of its own.
        /// </summary>
        public void Touch()
        {
        }

        protected virtual void Init()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            if (s_instance == null)
            {
                SetInstance((T)this);
            }
        }
    }
}
