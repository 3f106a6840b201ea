/*
 * Runs a paged debug menu. Each page is cloned from m_debugPage under m_pageHolder, given a page
 * component and configured by title, then kept in m_pages, whose order is the page index.
 * PrevPagePressed and NextPagePressed move m_currentPage with wraparound, and SetActivePage shows
 * only that page; ShowHideDebug toggles the whole panel. The nested config classes carry the
 * settings that the button, text and input field widgets copy into their UI. Start queues
 * destruction of this GameObject and subscribes to GameSettingsUpdated, which recolours the panel
 * toggle from the A/B group; OnDestroy unsubscribes.
 */
using System;
using Core.Utils;
using Evrario;
using Evrario.Utils;
using UnityEngine;
using UnityEngine.UI;
using LanneVik;
using Holoville.HOTween;
using Core.Debugging;
using System.Collections.Generic;

public class DradeNoDebugMenu : MonoBehaviour
{
    /// <summary>
    /// Settings for dradenoDebugButton.Config. m_callBack runs on every click.
    /// </summary>
    public class DebugButtonConfig
    {
        public string   m_buttonDesc;
        public Action   m_callBack;
        public Color    m_buttonColour;
        public Color    m_textColour;

        public DebugButtonConfig(string name, Action callback, Color buttonColour, Color textColour)
        {
            m_buttonDesc = name;
            m_callBack   = callback;
            m_buttonColour = buttonColour;
            m_textColour = textColour;
        }
    }

    public class DebugTextConfig
    {
        public string m_textString;
        public Color  m_colour;
        public int    m_fontSize;
        public TextAnchor m_alignment;

        public DebugTextConfig(string text, Color colour, int fontSize, TextAnchor alignment)
        {
            m_textString = text;
            m_colour     = colour;
            m_fontSize   = fontSize;
            m_alignment  = alignment;
        }
    }

    public class DebugInputFieldConfig
    {
        public string m_defaultText;
        public InputField.ContentType m_contentType;
        public Action<string> m_onEndEdit;

        public DebugInputFieldConfig(string defaultText, InputField.ContentType contentType, Action<string> onEndEdit)
        {
            m_defaultText = defaultText;
            m_contentType = contentType;
            m_onEndEdit   = onEndEdit;
        }
    }

    [SerializeField] protected Canvas m_canvas = null;
    [SerializeField] protected GameObject m_pageHolder = null;
    /// <summary>
    /// Template cloned once per page; the page component is added to each clone at runtime.
    /// </summary>
    [SerializeField] protected GameObject m_debugPage = null;
    [SerializeField] protected GameObject m_panel = null;
    [SerializeField] protected Image m_panelToggle = null;
    [SerializeField] protected Text m_panelText = null;

    //  CURRENTPAGE
    protected int m_currentPage;
    /// <summary>
    /// The order in which pages are added sets each page's index, and m_currentPage indexes into
    /// this list.
    /// </summary>
    protected List<dradenoDebugPage> m_pages = new List<dradenoDebugPage>();

    protected virtual void Start()
    {
        // Unity defers Destroy to the end of the frame, so the subscription below still runs and
        // OnDestroy removes it later.
        Destroy(gameObject);

        EvrarioEvents.GameSettingsUpdated   += HandleGameSettingsUpdated;
    }

    protected virtual void OnDestroy()
    {
        EvrarioEvents.GameSettingsUpdated   -= HandleGameSettingsUpdated;
    }

    protected virtual void HandleGameSettingsUpdated()
    {
        SetToggleColour();
    }
    private void SetToggleColour()
    {
        GameSettings settings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();

        // Case-insensitive test: "A" or "a" gives red and any other group gives green, while the
        // label shows the group as stored.
        m_panelToggle.color = settings.abGroup.ToLower() == "a" ? Color.red : Color.green;
        m_panelText.text = settings.abGroup;
    }

    protected virtual void AddProjectPages()
    {

    }

    /// <summary>
    /// This order fixes page indices: Core is 0, Evrario 1 and XP 2.
    /// </summary>
    private void AddCorePages()
    {
        AddCorePage();
        AddEvrarioPage();
        AddXPPage();
        AddAdsPage();
    }

    public void PrevPagePressed()
    {
        if (m_currentPage > 0)
        {
            m_currentPage--;
        }
        else
        {
            // From the first page, wrap to the last: with 3 pages, index 0 becomes 2. With no
            // pages the index becomes -1 and SetActivePage changes nothing.
            m_currentPage = m_pages.Count -1;
        }

        SetActivePage();
    }

    public void NextPagePressed()
    {
        if (m_currentPage < m_pages.Count-1)
        {
            m_currentPage++;
        }
        else
        {
            // Past the last page, wrap to 0: with 3 pages, index 2 becomes 0.
            m_currentPage = 0;
        }

        SetActivePage();
    }

    public void ShowHideDebug()
    {
        // Uses activeInHierarchy, so if a parent is inactive the panel is switched on rather than
        // off.
        m_panel.SetActive(!m_panel.activeInHierarchy);
    }

    protected void SetActivePage()
    {
        for (int i = 0; i < m_pages.Count; i++)
        {
            if (m_currentPage == i)
            {
                m_pages[i].gameObject.SetActive(true);
            }
            else
            {
                m_pages[i].gameObject.SetActive(false);
            }
        }
    }

    private void AddCorePage()
    {
        GameObject pageObj = Instantiate(m_debugPage, m_pageHolder.transform);
        // Config then finds its template widgets among the clone's children and builds the page
        // content from them.
        dradenoDebugPage page = pageObj.AddComponent<dradenoDebugPage>();

        page.Config("Core");

        m_pages.Add(page);
    }

    private void AddEvrarioPage()
    {
        GameObject pageObj = Instantiate(m_debugPage, m_pageHolder.transform);
        // kPage goes into the dradenoDebugPage list, so it is shown and hidden like any other
        // page.
        EvrarioDebugPage kPage = pageObj.AddComponent<EvrarioDebugPage>();

        kPage.Config("Evrario");
        m_pages.Add(kPage);
    }

    private void AddXPPage()
    {
        GameObject pageObj = Instantiate(m_debugPage, m_pageHolder.transform);
        XPDebugPage page = pageObj.AddComponent<XPDebugPage>();

        page.Config("XP System");
        m_pages.Add(page);
    }

    private void AddAdsPage()
    {
        GameObject pageObj = Instantiate(m_debugPage, m_pageHolder.transform);
    }
}
