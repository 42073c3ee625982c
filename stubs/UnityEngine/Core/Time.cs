// Stand-in for Unity's Time, not Unity's own code: the clocks advance only when EngineLoop.Frame
// steps a frame of EngineLoop.FrameTime real seconds.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start, kept in double so long runs stay exact.</summary>
        internal static double scaledTime;
        internal static double realTime;

        /// <summary>Scale of game time against real time: 0 stops it, 1 is real time.</summary>
        public static float timeScale = 1;

        /// <summary>Seconds of one physics step; only a value here, as nothing is simulated.</summary>
        public static float fixedDeltaTime = 0.02f;

        /// <summary>Game seconds of the current frame (FrameTime times timeScale).</summary>
        public static float deltaTime { get; internal set; }

        public static float time { get { return (float)scaledTime; } }

        public static float realtimeSinceStartup { get { return (float)realTime; } }

        /// <summary>Frames stepped since the start.</summary>
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            scaledTime = realTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            deltaTime = 0;
            frameCount = 0;
        }
    }
}
