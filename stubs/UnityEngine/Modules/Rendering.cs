// Stand-in for the Unity engine's rendering, animation, particle and physics modules (UnityEngine): plain state, nothing is drawn or simulated.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material m_sharedMaterial;

        // Like Unity: reading material gives this renderer its own copy of a material it does not own yet.
        public Material material
        {
            get
            {
                if (m_sharedMaterial != null && m_sharedMaterial.m_owner != this)
                {
                    m_sharedMaterial = new Material(m_sharedMaterial);
                    m_sharedMaterial.m_owner = this;
                }
                return m_sharedMaterial;
            }
            set
            {
                m_sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        private Color m_color = Color.white;

        public Color color { get { return m_color; } set { m_color = value; } }
    }

    public class Camera : Behaviour
    {
        private const string MAIN_CAMERA_TAG = "MainCamera";

        // The stand-in's screen: a portrait phone, 1080 x 1920 pixels.
        private const int SCREEN_HEIGHT = 1920;

        private float m_orthographicSize = 5f;
        private RenderTexture m_targetTexture;

        // The first enabled camera tagged MainCamera in the scene.
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineHost.Roots)
                {
                    foreach (Camera camera in root.GetComponentsInChildren<Camera>())
                    {
                        if (camera.enabled && camera.gameObject.tag == MAIN_CAMERA_TAG)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get { return m_orthographicSize; } set { m_orthographicSize = value; } }
        public RenderTexture targetTexture { get { return m_targetTexture; } set { m_targetTexture = value; } }
        public int pixelHeight { get { return m_targetTexture != null ? m_targetTexture.height : SCREEN_HEIGHT; } }

        public void Render()
        {
            // Nothing is drawn.
        }
    }

    public class Animator : Behaviour
    {
        private float m_speed = 1f;

        public float speed { get { return m_speed; } set { m_speed = value; } }

        public void Play(string stateName)
        {
            // Clips are blank placeholders: there is nothing to play.
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Clips are blank placeholders: there is nothing to play.
        }
    }

    public class ParticleSystem : Component
    {
        private float m_duration = 5f;
        private bool m_isPlaying;

        public struct MainModule
        {
            private ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }

            public float duration { get { return m_system.m_duration; } set { m_system.m_duration = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return m_isPlaying; } }

        public void Play()
        {
            m_isPlaying = true;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }
    }

    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force)
        {
            // No physics simulation.
        }

        public void AddTorque(Vector3 torque)
        {
            // No physics simulation.
        }
    }
}
