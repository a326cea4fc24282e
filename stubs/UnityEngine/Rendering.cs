// Stand-in for the Unity engine's camera, renderers, animator and audio (UnityEngine): they keep
// what the game sets on them and draw or play nothing; the start prints what they hold.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Screen height in pixels; the width follows from the aspect.</summary>
        private const float ScreenHeight = 1080;

        public float orthographicSize = 5;

        public float aspect = 16f / 9;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject found = Engine.objects.Find(gameObject => gameObject.CompareTag("MainCamera") && gameObject.activeInHierarchy);
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        /// <summary>Orthographic: the screen's centre is the camera's position; z is the distance
        /// in front of it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2 / ScreenHeight;
            Vector3 center = new Vector3(ScreenHeight * aspect / 2, ScreenHeight / 2, 0);
            Vector3 world = transform.position + (position - center) * unitsPerPixel;
            world.z = transform.position.z + position.z;
            return world;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = ScreenHeight / (orthographicSize * 2);
            Vector3 screen = new Vector3(ScreenHeight * aspect / 2, ScreenHeight / 2, 0) + (position - transform.position) * pixelsPerUnit;
            screen.z = position.z - transform.position.z;
            return screen;
        }
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public bool enabled = true;

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material()); }
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;

        public Vector2 mainTextureOffset;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public int[] triangles = new int[0];
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played; the start prints it.</summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void StopPlayback()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public float volume = 1;

        public float pitch = 1;

        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>Editor drawing: draws nothing here.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
