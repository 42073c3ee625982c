// Stand-in for Unity's Debug, not Unity's own code: errors go to the standard error stream.
namespace UnityEngine
{
    public static class Debug
    {
        public static void LogError(object message) { System.Console.Error.WriteLine("Error: " + message); }

        public static void LogException(System.Exception exception) { System.Console.Error.WriteLine("Exception: " + exception); }
    }
}
