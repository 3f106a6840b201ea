using System;
using UnityEngine;

namespace Core.Audio
{
    /// <summary>
    /// Refers to a clip of the clip group by name; a clip name converts to a reference.
    /// </summary>
    [Serializable]
    public class AudioClipReference
    {
        [SerializeField]
        private string m_name;

        public AudioClipReference(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public static implicit operator AudioClipReference(string name)
        {
            return new AudioClipReference(name);
        }
    }
}
