/*
 * Swaps the mesh materials of layer-10 objects that carry a SplatChange: entering this trigger
 * applies that component's material array, and leaving puts back the single grass material.
 */
using UnityEngine;

public class CheckSplat : MonoBehaviour
{
    public Material grass;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10 && other.gameObject.GetComponent<SplatChange>())
        {
            other.gameObject.GetComponent<MeshRenderer>().sharedMaterials = other.gameObject.GetComponent<SplatChange>().materials;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 10 && other.gameObject.GetComponent<SplatChange>())
        {
            // Assigning sharedMaterial replaces the whole array with one slot, so any extra
            // materials applied on entry are dropped.
            other.gameObject.GetComponent<MeshRenderer>().sharedMaterial = grass;
        }
    }
}
