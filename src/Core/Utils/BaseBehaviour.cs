using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// MonoBehaviour whose engine messages are virtual, so subclasses override them and call base.
    /// </summary>
    public class BaseBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
