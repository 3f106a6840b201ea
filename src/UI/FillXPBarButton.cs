/*
 * Shows a button that lets the player watch a rewarded video ad in exchange for the XP still
 * missing to level up. Config decides through TryShowButton whether the button is visible, and
 * stores a callback. OnPressed plays a sound and requests the ad. Only a finished video reaches
 * AwardXP, which grants the XP, runs the stored callback and hides the button. A no-internet
 * result shows a popup instead.
 */
using Core.Ads;
using Core.Utils;
using System;
using UnityEngine;

namespace UI
{
    public class FillXPBarButton : BaseBehaviour
    {
        public const string LOCATION_FILL_UP = "fill_xp";
        public const string AUDIO_FILL_XP = "fill_xp";

        private const string POPUP_NO_CONNECTION = "Prefabs/PopUps/PopUpNoConnection";

        [SerializeField]
        private GameObject m_button;

        private Action m_videoCallback;

        public void Config(int xpToGive, Action callBack = null)
        {
            TryShowButton(xpToGive);
            m_videoCallback = callBack;
        }


        public void OnPressed()
        {
            MonoSingleton<Core.Audio.AudioManager>.Instance.PlayOneShot(AUDIO_FILL_XP);
            SendPressedAnalytics();
            MonoSingleton<AdsManager>.Instance.ShowUserRequestedAd((videoResult) =>
            {
                // Any other ad result does nothing here, so the button stays visible and can be
                // pressed again.
                switch (videoResult)
                {
                    case AdsManager.VideoResult.FailedNoInternet:
                        PopupBase.ShowPopup<PopupNoConnection>(POPUP_NO_CONNECTION);
                        break;

                    case AdsManager.VideoResult.Finished:
                        AwardXP();
                        break;
                }

            }, LOCATION_FILL_UP);
        }

        private void AwardXP()
        {
            // The required XP is read again when the video finishes rather than taken from the
            // xpToGive passed to Config, so the grant tops the player up to the next level at that
            // moment.
            int xpRequired = MonoSingleton<Core.XP.XPManager>.Instance.GetXPRequiredToLevelUp();
            MonoSingleton<Core.XP.XPManager>.Instance.GiveXP(xpRequired);

            if(m_videoCallback != null)
            {
                m_videoCallback();
            }

            m_button.SetActive(false);
        }

        private void SendDisplayedAnalytics()
        {
        }

        private void SendPressedAnalytics()
        {
        }

        public void TryShowButton(int xpToGive)
        {
            LanneVik.GameSettings gameSettings = MonoSingleton<Evrario.GameSettingsManager>.Instance.GetGameSettings();
            int xpRequired = MonoSingleton<Core.XP.XPManager>.Instance.GetXPRequiredToLevelUp();

            int xpAllowed = gameSettings.xpSystemSettings.videoForLevelUpXPRange;

            bool willLevelUp = MonoSingleton<Core.XP.XPManager>.Instance.WillLevelUp(xpToGive);

            bool adAvailable = MonoSingleton<AdsManager>.Instance.CanShowUserRequestedAd
                (LOCATION_FILL_UP);

            // The XP still missing after xpToGive, clamped at zero, must be strictly below the
            // configured range; e.g. required 100, xpToGive 70, range 50 gives 30 < 50, so the
            // requirement is met.
            bool xpRequirementMet = xpAllowed > Mathf.Clamp(xpRequired - xpToGive, 0, float.MaxValue);

            bool hasInternet = Application.internetReachability != NetworkReachability.NotReachable;

            // The button appears only when the pending XP would not already level the player up on
            // its own.
            if (adAvailable && xpRequirementMet && hasInternet && willLevelUp == false)
            {
                m_button.SetActive(true);
                SendDisplayedAnalytics();
                return;
            }

            m_button.SetActive(false);
        }
    }
}
