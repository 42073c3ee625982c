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
    /// The player's vehicle this car keeps clear of.
    /// </summary>
    public Transform player;

    /// <summary>
    /// Called after the player's truck is replaced: binds the car to the new one.
    /// </summary>
    public void UpdateTS()
    {
        RCC_CarControllerV3 car = FindObjectOfType<RCC_CarControllerV3>();
        player = car ? car.transform : null;
    }
}

namespace TrafficSystem
{
    internal class Placeholder
    {
    }
}
