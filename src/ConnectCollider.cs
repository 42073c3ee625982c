/*
 * Shows the ConnectTrailer control while this trigger overlaps a collider named ConnectCollider
 * and hides it on exit. The button is looked up once in Start, which must run before any trigger
 * event.
 */
using UnityEngine;

public class ConnectCollider : MonoBehaviour
{
    private GameObject connectTrailerButton;

    // Start is called before the first frame update
    void Start()
    {
        connectTrailerButton = GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "ConnectCollider")
        {
            connectTrailerButton.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.name == "ConnectCollider")
        {
            connectTrailerButton.SetActive(false);
        }
    }
}
