// Stand-in for the Unity engine (UnityEngine): built-in components that hold their state (no rendering, audio or particles).
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>
        /// Always a zero-size box at the transform's position here; Unity's encloses the rendered
        /// sprite or mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        internal bool playOnAwake = true, playing;

        public struct MainModule
        {
            internal ParticleSystem system;
            public bool playOnAwake { get => system.playOnAwake; set => system.playOnAwake = value; }
        }

        public MainModule main => new MainModule { system = this };
        public bool isPlaying => playing;
        public void Play(bool withChildren = true) => playing = true;
        public void Stop(bool withChildren = true) => playing = false;
    }

    public sealed class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public sealed class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float depth;
        public RenderTexture targetTexture;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public float time;
        public float volume = 1;
        public bool loop;
        /// <summary>
        /// Stays true until Stop here; Unity's turns false when a clip that does not loop ends.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }
}
