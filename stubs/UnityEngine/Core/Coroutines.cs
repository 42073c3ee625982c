// Stand-in for Unity's coroutine types, not Unity's own code: EngineLoop resumes the coroutines.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        /// <summary>What the last yield waits for: a frame number, a scaled time and another coroutine.</summary>
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;
    }

    /// <summary>Waits that many seconds of scaled time; one instance can be yielded again and again.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
