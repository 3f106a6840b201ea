using Core.Utils;
using Evrario;
using UnityEngine;

namespace UI.Popups
{
    /// <summary>
    /// Popup shown when the player must update, loaded from the prefab path below.
    /// </summary>
    public class PopupForceUpgrade : PopupBase
    {
        public const string PREFAB_NAME = "Prefabs/Popups/ForceUpgradePopup";

        public PopupForceUpgrade()
        { }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// User has pressed upgrade
        /// </summary>
        public void OnUpgradePressed()
        {
            UnityEngine.Application.OpenURL("market://details?id=" + EmbededCoreConfig.ANDROID_PACKAGE_NAME);
        }

        /// <summary>
        /// Not allowed to close the popup
        /// </summary>
        protected override void Close()
        {
        }
    }
}
