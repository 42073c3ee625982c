// Stand-in for the localisation package whose namespace (I2.Loc) the scripts name only in using
// lines: an empty internal placeholder so the namespace exists.
namespace I2.Loc
{
    internal class Placeholder
    {
    }
}
