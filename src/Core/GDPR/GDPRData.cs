/*
 * Editor-created asset holding one GDPR notice version: text keys, per-platform revoke keys, body
 * links and version string.
 */
using UnityEngine;

namespace Core.GDPR
{
    [CreateAssetMenu(menuName = "GDPR/New Version")]
    public class GDPRData : ScriptableObject
    {
        /// <summary>
        /// Serializable so Unity saves and edits array entries in the inspector.
        /// </summary>
        [System.Serializable]
        public class BodyLink
        {
            public string bodyKey;
            public string linkKey;
            public string link;
        }

        public string revokeConsentIosKey;
        public string revokeConsentAndroidKey;

        public string titleKey;
        public string footerKey;

        public BodyLink[] bodyLinks;

        public string version;

        public string acceptButton;
    }
}
