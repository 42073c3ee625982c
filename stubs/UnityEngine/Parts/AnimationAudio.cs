// Stand-in for Unity's animation and audio parts, not Unity's own code: nothing is moved or heard;
// an Animator only keeps its clip's time, to send the clip's events, and other members hold their
// values.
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

    /// <summary>A call that a clip makes at a time of its own: functionName is sent to the animated object.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The clips of the controller; the first one plays, looped.</summary>
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        /// <summary>Seconds into the clip; -1 while the Animator does not play.</summary>
        float time = -1;

        /// <summary>
        /// One frame of play (EngineLoop.Frame): an enabled Animator on an active object plays its
        /// controller's first clip in a loop, from its start each time it becomes active, at speed,
        /// and sends each event as its time comes. An event that switches the object off ends the frame.
        /// </summary>
        internal void Play(float deltaTime)
        {
            AnimationClip clip = runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0 ? runtimeAnimatorController.animationClips[0] : null;
            if (!enabled || !gameObject.engineActive || clip == null || clip.length <= 0)
            {
                time = -1;
                return;
            }
            float from = time, to = Mathf.Max(time, 0) + deltaTime * speed;
            for (; from < to; from = -1, to -= clip.length)
            {
                foreach (AnimationEvent e in clip.events)
                {
                    if (e.time > from && e.time <= Mathf.Min(to, clip.length))
                    {
                        gameObject.SendMessage(e.functionName);
                        if (!gameObject.engineActive) return;
                    }
                }
                if (to < clip.length) break;
            }
            time = to;
        }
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
