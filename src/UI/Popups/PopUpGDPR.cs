/*
 * Runs a consent popup and holds a hub of static UI events. UIEvents exposes static events for
 * other code to subscribe to, and each Send method raises its event only when a handler is
 * attached. PopUpGDPR is filled by Configure from a GDPRData, then waits on its tick box, OK and
 * decline buttons. Configure must run before OnAgreePressed, because that method reads m_data.
 * OnAgreePressed stores the choice and its time locally, saves, reports it to the server, and then
 * either switches to a revoke view or closes through ClosePopup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
using Core.GDPR;
using Core.Localisation;
using Evrario;
using FenvaDex;
using LanneVik;

public class UIEvents
{
    public delegate void ItemEquipEvent(InventoryItemAccessor itemInfo);
    public static event ItemEquipEvent ItemEquipped;
    /// <summary>
    /// The null check skips raising when no handler is attached. itemInfo defaults to null when
    /// omitted, so handlers may receive null.
    /// </summary>
    public static void SendItemEquipped(InventoryItemAccessor itemInfo = null) { if (ItemEquipped != null) ItemEquipped(itemInfo); }

    public static event ItemEquipEvent ItemUnEquipped;
    public static void SendItemUnEquipped(InventoryItemAccessor itemInfo = null) { if (ItemUnEquipped != null) ItemUnEquipped(itemInfo); }

    public delegate void GameEvent();
    public static event GameEvent XPRewardClosed;
    public static void SendXPRewardClosed() { if (XPRewardClosed != null) XPRewardClosed(); }

    public delegate void XPRewardEquipEvent(string category);
    public static event XPRewardEquipEvent XPRewardEquip;
    public static void SendXPRewardEquip(string category)
    {
        if (XPRewardEquip != null)
        {
            XPRewardEquip(category);
        }
    }

    public static event GameEvent XPRewardOpened;
    
    public static void SendXPRewardOpened()
    {
        if (XPRewardOpened != null)
        {
            XPRewardOpened();
        }
    }

    public static event GameEvent GDPRPopupDisplayed;
    
    public static void SendGDPRPopupDisplayed()
    {
        if (GDPRPopupDisplayed != null)
        {
            GDPRPopupDisplayed();
        }
    }

    public static event GameEvent GDPRPopupClosed;

    public static void SendGDPRPopupClosed()
    {
        if (GDPRPopupClosed != null)
        {
            GDPRPopupClosed();
        }
    }

    public static event GameEvent MissionWidgetCreated;

    public static void SendMissionWidgetCreatedEvent()
    {
        if(MissionWidgetCreated != null)
        {
            MissionWidgetCreated();
        }
    }
}

namespace UI.Popups
{
    public class PopUpGDPR : PopupBase
    {
        public const string PREFAB_NAME = "Prefabs/Popups/PopUpGDPR";

        [SerializeField]
        private Text m_title;
        [SerializeField]
        private Text m_body;
        [SerializeField]
        private Text m_link;
        [SerializeField]
        private Text m_footer;
        [SerializeField]
        private RectTransform m_textGroup;
        [SerializeField]
        private GameObject m_tick;
        [SerializeField]
        private Button m_ok;
        [SerializeField]
        private Text m_textOk;
        [SerializeField]
        private GameObject m_acceptGroup;
        [SerializeField]
        private GameObject m_revokeGroup;
        [SerializeField]
        private GameObject m_noThanks;

        /// <summary>
        /// Collects the texts that are destroyed once consent is given: the body clones made by
        /// Configure for entries after the first, and every link text, including the asset's own
        /// m_link.
        /// </summary>
        private List<Text> m_text = new List<Text>();
        private GDPRData m_data;

        private GDPRServer m_server;

        /// <summary>
        /// Captured in Awake before any tick toggle recolours the OK label, so OnTickPressed can
        /// put the original colour back.
        /// </summary>
        private Color m_textOkStartColor;

        public PopUpGDPR()
        { }

        protected override void Awake()
        {
            base.Awake();
            m_server = new GDPRServer(this);

            m_textOkStartColor = m_textOk.color;
        }

        /// <summary>
        /// Called with 0 when the popup closes, agreed or declined.
        /// </summary>
        public void SetCallback(System.Action<int> callback)
        {
            m_callback = callback;
        }

        // Configure the UI with the GDPR info
        public void Configure(GDPRData data)
        {
            m_data = data;

            m_title.text = TextManager.Get(data.titleKey);

            for (int i = 0; i < data.bodyLinks.Length; i++)
            {      
                if(!string.IsNullOrEmpty(data.bodyLinks[i].bodyKey))
                {
                    // Entry 0 reuses the asset's own body text, and later entries clone it under
                    // m_textGroup. For example, three entries with body keys give m_body plus two
                    // clones, and only the two clones go into m_text, so m_body survives agreement
                    // to show the revoke text. If entry 0 has an empty body key, m_body keeps the
                    // asset's text.
                    Text bodyText = i == 0 ? m_body : Instantiate(m_body, m_textGroup, false);
                    bodyText.text = TextManager.Get(data.bodyLinks[i].bodyKey);

                    if(i!= 0)
                    {
                        // Label made post awake so not included in the asset
                        m_text.Add(bodyText);
                    }
                }


                if (!string.IsNullOrEmpty(data.bodyLinks[i].linkKey))
                {     
                    Text link = (i == 0) ? m_link : Instantiate(m_link, m_textGroup, false);
                    link.text = TextManager.Get(data.bodyLinks[i].linkKey);
                    Button linkButton = link.GetComponent<Button>();
                    // Copying i matters because the lambda would otherwise capture the single loop
                    // variable. By the time of a click it equals bodyLinks.Length, and the lookup
                    // would be out of range.
                    int index = i;
                    linkButton.onClick.AddListener(() => { OnLinkPressed(data.bodyLinks[index].link); });
                    m_text.Add(link);
                }
            }

            var gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
            // The decline button and footer appear only when the game settings allow refusing
            // consent.
            m_noThanks.gameObject.SetActive(gameSettings.gdpr.allowNoConsent); 
            m_footer.gameObject.SetActive(gameSettings.gdpr.allowNoConsent);

            UIEvents.SendGDPRPopupDisplayed();
        }

        /// <summary>
        /// A link has been pressed, open url
        /// </summary>
        /// <param name="link">link to open</param>
        public void OnLinkPressed(string link)
        {
            var gameSettingsManager = MonoSingleton<GameSettingsManager>.Instance;
            var gameSettings = gameSettingsManager.GetGameSettings();
            Application.OpenURL(link);
        }

        /// <summary>
        /// Checkbox has been pressed
        /// </summary>
        public void OnTickPressed()
        {
            // Toggles the tick mark, then enables OK only while the tick is active in the
            // hierarchy. The OK label turns white when enabled and returns to its starting colour
            // when disabled.
            m_tick.SetActive(!m_tick.activeInHierarchy);
            m_ok.interactable = m_tick.activeInHierarchy;
            m_textOk.color = (!m_ok.interactable) ? m_textOkStartColor : Color.white;
        }

        /// <summary>
        /// button has been pressed on GDPR popup
        /// </summary>
        /// <param name="agreed">agreed to the conditions</param>
        public void OnAgreePressed(bool agreed)
        {
            // The local record and the server call share this one millisecond timestamp. The
            // choice is written and saved to disk before the server is contacted.
            long epochTime = Date.GetEpochTimeMills();

            SaveDataManager.SetBool("agreed_", m_data.version, agreed);
            SaveDataManager.SetLong("time_agreed_", m_data.version, epochTime);
            MonoSingleton<SaveDataManager>.Instance.Save(false);

            // Send to server
            m_server.UpdateGDPRAgreed(m_data.version, agreed, epochTime);

            if(agreed)
            {
                // Update UI to display change
                for(int i = 0; i < m_text.Count; i++)
                {
                    // Removes the extra body clones and all link texts, leaving only m_body, which
                    // is then reused for the platform's revoke-consent text.
                    Destroy(m_text[i].gameObject);
                }

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    m_body.text = TextManager.Get(m_data.revokeConsentIosKey);
                }
                else
                {
                    m_body.text = TextManager.Get(m_data.revokeConsentAndroidKey);
                }

                // Show revoke text
                m_footer.gameObject.SetActive(false);
                m_acceptGroup.SetActive(false);
                // After agreeing, the popup stays open in its revoke view; only declining closes
                // it here.
                m_revokeGroup.SetActive(true);
                m_noThanks.SetActive(false);

                var gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
            }
            else
            {
                ClosePopup();
            }
        }

        /// <summary>
        /// Popup has been closed. Call Back decides if save data is saved and app is proceeded
        /// </summary>
        public void ClosePopup()
        {
            // The closed event fires before the callback runs and before Close is called.
            UIEvents.SendGDPRPopupClosed();

            if (m_callback != null)
            {
                m_callback(0);
            }

            Close();
        }

        /// <summary>
        /// Back button does nothing on this popup
        /// </summary>
        protected override void OnBackPressed()
        {
        }
    }
}
