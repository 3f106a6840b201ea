// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): messages by name and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return World.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_stopped = true;
            }
        }

        public void StopAllCoroutines()
        {
            World.StopCoroutines(this);
        }
    }
}
