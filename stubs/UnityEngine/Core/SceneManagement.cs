// Stand-in for Unity's scene management (UnityEngine.SceneManagement), not Unity's own code: the
// scripts name the namespace only in using lines, so it holds just an empty internal placeholder.
namespace UnityEngine.SceneManagement
{
    internal class Placeholder
    {
    }
}
