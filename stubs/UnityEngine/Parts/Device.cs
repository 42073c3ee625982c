// Stand-in for Unity's device and player parts (screen, application, input), not Unity's own code:
// there is no window or input device; the host sets the input, and the rest holds its values.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Back to 1920x1080 (EngineLoop.Reset).</summary>
        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>The player of this machine: a Linux player, not an editor.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;

        /// <summary>Back to the defaults (EngineLoop.Reset).</summary>
        internal static void Reset() { targetFrameRate = -1; }
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Axes and touches as the host sets them; none by default. No mouse button is ever down.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The touches on the screen this frame, in order; the host fills it.</summary>
        public static readonly List<Touch> touches = new List<Touch>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetMouseButton(int button) { return false; }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>No axes or touches (EngineLoop.Reset).</summary>
        public static void Reset()
        {
            axes.Clear();
            touches.Clear();
        }
    }
}
