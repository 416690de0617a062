// Plain stand-in for the Unity engine: the components that the game's scripts use; nothing is drawn or heard,
// the Player shows them as text.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The scene's first active camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var gameObject in Engine.scene)
                    if (gameObject.activeInHierarchy && gameObject.GetComponent<Camera>() is Camera camera)
                        return camera;
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>
        /// How long the clip plays, in seconds.
        /// </summary>
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;
        private double startedAt;

        /// <summary>
        /// True from Play for the clip's length of game time, for ever while loop is set, false after Stop.
        /// </summary>
        public bool isPlaying => playing && (loop || Engine.now - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Engine.now;
            Player.heard.Add(gameObject.name + " " + clip.name);
        }

        public void Stop() => playing = false;
    }
}
