// Stand-in for the traffic asset: the traffic car TSSimpleCar2 (used by the scripts without a using,
// so in the global namespace) and its namespace TrafficSystem (named only in using lines, so it holds
// an empty internal placeholder). The cars are scene objects with their settings; none is driven.
using UnityEngine;

public class TSSimpleCar2 : MonoBehaviour
{
    public bool IsTruck;
    public bool hasTrailer;
    public GameObject trailer;

    /// <summary>
    /// Called after the player's truck is replaced; no car is driven here, so none keeps clear of it.
    /// </summary>
    public void UpdateTS() { }
}

namespace TrafficSystem
{
    internal class Placeholder
    {
    }
}
