// Stand-in for the input package whose namespace (InControl) the scripts name only in using lines:
// an empty internal placeholder so the namespace exists.
namespace InControl
{
    internal class Placeholder
    {
    }
}
