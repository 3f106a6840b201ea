// Stand-in for UnityMainThreadDispatcher: a behaviour that runs queued actions on the main thread in Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher s_instance;
    private readonly Queue<Action> m_queue = new Queue<Action>();

    /// <summary>
    /// Call on the main thread. Creates the dispatcher object when the scene has none.
    /// </summary>
    public static UnityMainThreadDispatcher Instance()
    {
        if (s_instance == null)
        {
            s_instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
        }
        return s_instance;
    }

    private void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// Safe from any thread.
    /// </summary>
    public void Enqueue(Action action)
    {
        lock (m_queue)
        {
            m_queue.Enqueue(action);
        }
    }

    public void Enqueue(IEnumerator action)
    {
        Enqueue(() => StartCoroutine(action));
    }

    private void Update()
    {
        while (true)
        {
            Action action;
            lock (m_queue)
            {
                if (m_queue.Count == 0)
                {
                    return;
                }
                action = m_queue.Dequeue();
            }
            action();
        }
    }
}
