using Core.Localisation;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Utils
{
    /// <summary>
    /// Tells the player that there is no connection, or the message of the key given to Init.
    /// </summary>
    public class PopupNoConnection : PopupBase
    {
        [SerializeField]
        private Text m_message;

        public void Init(string messageKey)
        {
            m_message.text = TextManager.Get(messageKey);
        }

        public void OnOkPressed()
        {
            Close();
        }
    }
}
