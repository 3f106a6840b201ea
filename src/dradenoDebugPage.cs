/*
 * Builds one debug page at runtime from template widgets already under its GameObject. Config
 * finds the templates, the title label and the FPS label by searching children. Virtual hooks then
 * fill lists of button, input field and text configs, and one template is cloned per config into
 * the grid before the templates are hidden. Subclasses add content by overriding the hooks or
 * calling CreateButton. Update shows a smoothed frame time and frame rate on the FPS label when
 * one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dradenoDebugPage : MonoBehaviour
{
    private const string TITLE_NAME = "TitleTextObject";
    private const string FPSObject  = "FPSTitle";

    [SerializeField] protected dradenoDebugButton m_debugButton        = null;
    [SerializeField] protected dradenoDebugText m_textObject           = null;
    [SerializeField] protected dradenoDebugInputField m_inputField     = null;
    [SerializeField] protected ScrollRect m_scrollView                  = null;
    [SerializeField] protected GridLayoutGroup m_grid                   = null;

    //  UPDATE VAR
    protected float m_deltaTime         = 0.0f;
    protected Text m_fpsText            = null;

    protected List<DradeNoDebugMenu.DebugButtonConfig> m_debugButtons  = new List<DradeNoDebugMenu.DebugButtonConfig>();
    protected List<DradeNoDebugMenu.DebugTextConfig> m_debugText       = new List<DradeNoDebugMenu.DebugTextConfig>();
    protected List<DradeNoDebugMenu.DebugInputFieldConfig> m_inputFields = new List<DradeNoDebugMenu.DebugInputFieldConfig>();

    public virtual void Config(string title)
    {
        SetTitle(title);
        GetFPSTextField();
        // GetComponentInChildren skips inactive objects by default, so the templates must be
        // active when Config runs; CleanUp deactivates them afterwards.
        GetButtonPrefab();
        GetTextPrefab();
        GetScrollView();
        GetGrid();
        GetInputField();

        // The lists are filled before any cloning, and the templates must already be found, since
        // each Create method instantiates from them.
        AddFunctionButtonsToList();
        AddInputFieldsToList();
        AddTextStringsToList();

        AddButtonsToScreen();
        AddInputFieldsToScreen();        
        AddTextToScreen();
        
        gameObject.name = title;

        // The templates are hidden last, so every clone was copied from a still-active template
        // and stays active.
        CleanUp();
    }

    protected virtual void CleanUp()
    {
        m_debugButton.gameObject.SetActive(false);
        m_textObject.gameObject.SetActive(false);
        m_inputField.gameObject.SetActive(false);

        // Button and text configs are dropped once shown; input field configs stay in
        // m_inputFields.
        m_debugText.Clear();
        m_debugButtons.Clear();
    }

    protected virtual void AddFunctionButtonsToList()
    {
        
    }

    protected virtual void AddTextStringsToList()
    {
        // These three info lines are the base content; an override that skips the base call drops
        // them.
        m_debugText.Add(new DradeNoDebugMenu.DebugTextConfig("Version:1.1.1.763", Color.black, 14, TextAnchor.MiddleCenter));
        m_debugText.Add(new DradeNoDebugMenu.DebugTextConfig("PlayerID: " + Core.Utils.MonoSingleton<PlayerHandler>.Instance.GetPlayerID(), Color.black, 14, TextAnchor.MiddleCenter));
        m_debugText.Add(new DradeNoDebugMenu.DebugTextConfig("Editor Version: " + Application.version, Color.black, 14, TextAnchor.MiddleCenter));
    }

    private void Update()
    {
        if (m_fpsText)
        {
            // Moving average that keeps 90% of the old value: from 0.016 s, a 0.033 s frame gives
            // 0.0177 s, shown as 17.7 ms (56 fps). Starting from 0, early frames read high, such
            // as 625 fps after one 0.016 s frame.
            m_deltaTime += (Time.unscaledDeltaTime - m_deltaTime) * 0.1f;
            float ms = m_deltaTime * 1000.0f;
            float fps = 1.0f / m_deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);
            m_fpsText.text = text;
        }
    }

    protected virtual void AddInputFieldsToList()
    {
       
    }

    private void AddInputFieldsToScreen()
    {
        foreach (var config in m_inputFields)
        {
            CreateInputFields(config);
        }
    }

    private dradenoDebugInputField CreateInputFields(DradeNoDebugMenu.DebugInputFieldConfig config)
    {
        dradenoDebugInputField field = Instantiate(m_inputField, m_grid.transform);

        field.Config(config);
        return field;
    }

    private void AddTextToScreen()
    {
        foreach (var config in m_debugText)
        {
            CreateTextStrings(config);
        }
    }

    private dradenoDebugText CreateTextStrings(DradeNoDebugMenu.DebugTextConfig config)
    {
        dradenoDebugText text = Instantiate(m_textObject, m_grid.transform);

        text.Config(config);

        return text;
    }

    private void AddButtonsToScreen()
    {
        foreach(var config in m_debugButtons)
        {
            CreateButton(config);
        }
    }

    protected dradenoDebugButton CreateButton(DradeNoDebugMenu.DebugButtonConfig config)
    {
        // Cloned under the grid so GridLayoutGroup places it; CreateButton is protected so
        // subclasses can add buttons after Config.
        dradenoDebugButton  button = Instantiate(m_debugButton, m_grid.transform);
        
        button.Config(config);

        return button;
    }

    protected void GetGrid()
    {
        // Each Get method takes the first match in a depth-first search that includes this
        // GameObject itself.
        m_grid = gameObject.transform.GetComponentInChildren<GridLayoutGroup>();
    }
    
    protected void GetButtonPrefab()
    {
        m_debugButton = gameObject.transform.GetComponentInChildren<dradenoDebugButton>();
    }

    protected void GetInputField()
    {
        m_inputField = gameObject.transform.GetComponentInChildren<dradenoDebugInputField>();
    }

    protected void GetScrollView()
    {
        m_scrollView = gameObject.transform.GetComponentInChildren<ScrollRect>();
    }

    protected void GetTextPrefab()
    {
        m_textObject = gameObject.transform.GetComponentInChildren<dradenoDebugText>();
    }

    protected void SetTitle(string title)
    {
        // Only direct children are checked; every child named TITLE_NAME that has a Text gets the
        // title.
        foreach (Transform child in transform)
        {
            if (child.name == TITLE_NAME)
            {
                Text text = child.gameObject.GetComponent<Text>();

                if (text)
                {
                    text.text = title;
                }
            }
        }
    }

    protected void GetFPSTextField()
    {
        // Searches all active descendants; when several carry the FPS name, the last one with a
        // Text wins.
        Transform[] transforms = GetComponentsInChildren<Transform>();
        
        foreach(var transform in transforms)
        {

            if(transform.name == FPSObject)
            {
                Text text = transform.gameObject.GetComponent<Text>();
                if (text)
                {
                    m_fpsText = text;
                }
            }
        }
    }

}
