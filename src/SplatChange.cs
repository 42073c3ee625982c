/*
 * Holds the materials that CheckSplat assigns to this object's renderer on trigger entry.
 */
using UnityEngine;

public class SplatChange : MonoBehaviour
{
    public Material[] materials;
}
