/*
 * Shows an on-screen log that keeps the last m_bufferSize lines in a ring buffer. Every log call
 * rewrites a UI Text with those lines, oldest first. The static Log writes to the most recently
 * awakened instance, and the press-down and press-up handlers play the console's Intro and Outro
 * animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class MiniDebugConsole : MonoBehaviour
{
    #region Enums 

    public enum DebugColor
    {
        white,
        lime,
        red,
        blue
    }

    #endregion // Enums 

    #region Members

    [SerializeField]
    private Text m_text;

    private Animator m_animator;

    /// <summary>
    /// The ring buffer is sized once in Awake from m_bufferSize. m_head is the slot the next line
    /// overwrites, which is also the oldest line once the buffer is full.
    /// </summary>
    private string[] m_buffer;

    [SerializeField]
    private int m_bufferSize = 26;

    private int m_linecounter = 1;

    private int m_head;

    private static MiniDebugConsole s_currentInstance;

    #endregion // Members


    #region MonoBehaviours

    private void Awake()
    {
        s_currentInstance = this;
        m_animator = GetComponent<Animator>();
        m_buffer = new string[m_bufferSize];
        m_text.text = string.Empty;
    }

    /// <summary>
    /// Clears the static reference only if it still points here, so destroying an older console
    /// does not disconnect a newer one.
    /// </summary>
    private void OnDestroy()
    {
        if( s_currentInstance == this )
        {
            s_currentInstance          = null;
        }
    }

    #endregion // MonoBehaviours

    #region Methods

    /// <summary>
    /// Example with size 3: after four logs the slots hold 4&gt;, 2&gt;, 3&gt; and m_head is 1, so
    /// WriteBuffer prints 2&gt;, 3&gt;, 4&gt;.
    /// </summary>
    private void AddString( string debugString )
    {
        m_buffer[m_head] = m_linecounter + ">" + debugString;
        m_head           = (m_head + 1) % m_bufferSize;
        m_linecounter++;
        WriteBuffer();
    }

    private void WriteBuffer()
    {
        string result = string.Empty;
        for( int i = 0; i < m_bufferSize; ++i )
        {
            int index       = (m_head + i) % m_bufferSize;
            string newLine  = m_buffer[index];

            // Empty slots are skipped until the buffer fills. The newest line always lands in the
            // last slot walked, so the text never ends with a newline.
            if( !string.IsNullOrEmpty( newLine ) )
            {
                result += newLine;

                if( i < m_bufferSize - 1 )
                {
                    result += "\n";
                }
            }
        }
        
        m_text.text = result;
    }

    #endregion // Methods

    #region Button Calls

    public void OnPressedDown()
    {
        m_animator.Play("Intro");
    }

    public void OnPressedUp()
    {
        m_animator.Play("Outro");
    }

    public void OntestPressed()
    {
    }

    #endregion  // Button Calls

    #region Static Methods

    /// <summary>
    /// Calls compile away entirely, including evaluation of their arguments, unless CANDIDATE_DEBUG
    /// or NOT_SERVER_ENVIROMENT_CANDIDATE is defined. With no live console the message is dropped.
    /// A non-white color wraps the message in a rich-text color tag named after the enum value.
    /// </summary>
    [Conditional("CANDIDATE_DEBUG"),Conditional("NOT_SERVER_ENVIROMENT_CANDIDATE")]
    public static void Log( string debugString, DebugColor color = DebugColor.white  )
    {
        if( s_currentInstance != null )
        {
            if( color != DebugColor.white )
            { 
                string colorString = color.ToString();
                debugString = "<color="+colorString+">" + debugString + "</color>";
            }
            s_currentInstance.AddString( debugString );
        }
    }  
    
    #endregion // Static Methods 
}
