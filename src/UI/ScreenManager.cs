using System.Collections.Generic;
using Core.Utils;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A stack of screens made from their prefabs under the scene's canvas. Only the top screen is
    /// active; a screen pushed behind waits inactive under the top one. Each change of top screen
    /// tells the MenuObserver the current screen.
    /// </summary>
    public class ScreenManager : MonoSingleton<ScreenManager>
    {
        private List<Screen> m_screens = new List<Screen>();
        private Canvas m_canvas;

        public Canvas GetCanvas()
        {
            if (m_canvas == null)
            {
                m_canvas = FindObjectOfType<Canvas>();

                if (m_canvas == null)
                {
                    m_canvas = new GameObject("Canvas").AddComponent<Canvas>();
                }
            }

            return m_canvas;
        }

        public Screen PushScreen(string screenName, bool pushBehind = false)
        {
            return PushScreen(Resources.Load<GameObject>(screenName).GetComponent<Screen>(), pushBehind);
        }

        public Screen PushScreen(Screen screenPrefab, bool pushBehind = false)
        {
            Screen screen = Instantiate(screenPrefab, GetCanvas().transform);

            if (pushBehind && m_screens.Count > 0)
            {
                screen.gameObject.SetActive(false);
                m_screens.Insert(m_screens.Count - 1, screen);
            }
            else
            {
                if (m_screens.Count > 0)
                {
                    GetTopScreen().gameObject.SetActive(false);
                }

                m_screens.Add(screen);
                TopScreenChanged();
            }

            return screen;
        }

        /// <summary>
        /// The top screen goes and the new one takes its place. Whether the new one is made behind
        /// the old one or over it, the new one ends up on top, so pushBehind changes nothing here.
        /// </summary>
        public Screen ReplaceScreen(string screenName, bool pushBehind = false)
        {
            RemoveTopScreen();

            return PushScreen(screenName);
        }

        public Screen ReplaceAllScreens(string screenName)
        {
            while (m_screens.Count > 0)
            {
                RemoveTopScreen();
            }

            return PushScreen(screenName);
        }

        public void PopScreen()
        {
            if (m_screens.Count == 0)
            {
                return;
            }

            RemoveTopScreen();

            if (m_screens.Count > 0)
            {
                GetTopScreen().gameObject.SetActive(true);
                TopScreenChanged();
            }
        }

        private Screen GetTopScreen()
        {
            return m_screens[m_screens.Count - 1];
        }

        private void RemoveTopScreen()
        {
            if (m_screens.Count > 0)
            {
                Destroy(GetTopScreen().gameObject);
                m_screens.RemoveAt(m_screens.Count - 1);
            }
        }

        private void TopScreenChanged()
        {
            MonoSingleton<MenuObserver>.Instance.SetCurrentScreen(GetTopScreen().GetScreenID());
        }
    }
}
