// Stand-in for Unity's renderers and scene services (renderer features draw nothing here):
// Sprite, SpriteRenderer, ParticleSystem, Rigidbody2D, Camera (a 1080x1920 screen), Canvas,
// CanvasGroup.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>A named blank placeholder.</summary>
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public bool isKinematic = true;
        public Vector2 velocity;
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = velocity + force;
    }

    public class Camera : Behaviour
    {
        public const float Width = 1080, Height = 1920;
        static Camera mainCamera;

        public static Camera main => mainCamera ? mainCamera : mainCamera = new GameObject("Main Camera").AddComponent<Camera>();

        /// <summary>One world unit per screen pixel.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Width, position.y / Height, position.z);
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
