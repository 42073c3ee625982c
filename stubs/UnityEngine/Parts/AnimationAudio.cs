// Stand-in for Unity's animation and audio parts, not Unity's own code: nothing is animated or
// heard; members hold their values.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>Starts the default clip: only marks the animation as playing.</summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds the clip lasts, as the host gives it; 0 plays until stopped.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool mute;
        public bool loop;
        private bool playing;
        private float startedAt;

        /// <summary>
        /// From Play with a clip until Stop, or until the clip's length in real time has passed
        /// when it does not loop.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || clip.length <= 0 || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>The master volume, 0 to 1.</summary>
        public static float volume = 1;

        /// <summary>Back to full volume (EngineLoop.Reset).</summary>
        internal static void Reset() { volume = 1; }
    }
}
