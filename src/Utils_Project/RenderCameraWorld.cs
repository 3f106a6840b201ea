/*
 * Renders the scene from a dedicated, normally disabled camera into an off-screen texture of a
 * requested size and returns the pixels as a Texture2D. SetupCapture must run before
 * RetrieveTexture: it creates the render texture and scales the orthographic size. RetrieveTexture
 * renders once, copies the pixels, then releases the texture and restores the camera, so each
 * capture needs a fresh SetupCapture.
 */
using System.Collections;
using Core.Utils;
using UnityEngine;

namespace Utils_Project
{
    public class RenderCameraWorld : MonoSingleton<RenderCameraWorld>
    {
        [SerializeField] private Camera m_CameraRenderer;

        private RenderTexture m_renderTexture;
        private int m_outputWidth;
        private int m_outputHeight;

        protected override void Init()
        {
            m_CameraRenderer.enabled = false;
        }

        public IEnumerator SetupCapture(int width, int height)
        {
            m_renderTexture = new RenderTexture(width, height, 24);
            // The factor is read before targetTexture is assigned, so pixelHeight still reflects
            // the camera's current output. For example, a pixelHeight of 1920 and a requested
            // height of 480 give a factor of 4, so an orthographic size of 10 becomes 2.5.
            float orthFactor = m_CameraRenderer.pixelHeight / (float)height;
            m_outputWidth = width;
            m_outputHeight = height;

            m_CameraRenderer.targetTexture = m_renderTexture;
            m_CameraRenderer.orthographicSize = m_CameraRenderer.orthographicSize / orthFactor;
            yield return new WaitForEndOfFrame();
        }

        public Texture2D RetrieveTexture()
        {
            m_CameraRenderer.Render();
            // ReadPixels copies from the active render texture, so this assignment must come
            // before the copy, and Apply uploads the copied pixels.
            RenderTexture.active = m_renderTexture;

            Texture2D captureTexture = new Texture2D(m_outputWidth, m_outputHeight, TextureFormat.ARGB32, false);
            captureTexture.ReadPixels(new Rect(0, 0, m_outputWidth, m_outputHeight), 0, 0);
            captureTexture.Apply();

            RenderTexture.active = null;
            Destroy(m_renderTexture);
            m_renderTexture = null;

            m_CameraRenderer.targetTexture = null;
            m_CameraRenderer.enabled = false;
            // The size is reset to the main camera's orthographic size, not to the value this
            // camera held before SetupCapture.
            m_CameraRenderer.orthographicSize = Camera.main.orthographicSize;

            return captureTexture;
        }
    }
}
