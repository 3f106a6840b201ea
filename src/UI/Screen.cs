using Core.Utils;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A screen that the ScreenManager stacks. Its id tells the MenuObserver which screen is current.
    /// </summary>
    public class Screen : BaseBehaviour
    {
        [SerializeField]
        private ScreenID m_screenID = ScreenID.NONE;

        public ScreenID GetScreenID()
        {
            return m_screenID;
        }
    }
}
