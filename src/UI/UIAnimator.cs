using System;
using System.Collections;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Plays named UI clips. The clips are placeholders: each ends on the next frame and then calls
    /// its callback. A new clip replaces the playing one, whose callback is then dropped.
    /// </summary>
    public class UIAnimator : MonoBehaviour
    {
        private string m_currentAnim;
        private Coroutine m_playing;

        /// <summary>
        /// Start time and cross fade change nothing for a clip that ends on the next frame.
        /// </summary>
        public void PlayAnimation(string animName, Action onComplete = null, float normalizedTime = 0f, bool crossFade = false)
        {
            if (m_playing != null)
            {
                StopCoroutine(m_playing);
            }

            m_currentAnim = animName;
            m_playing = StartCoroutine(PlayClip(onComplete));
        }

        /// <summary>
        /// The clip that is playing, or null once it has ended.
        /// </summary>
        public string GetCurrentAnim()
        {
            return m_currentAnim;
        }

        private IEnumerator PlayClip(Action onComplete)
        {
            yield return null;

            m_currentAnim = null;
            m_playing = null;

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
