/*
 * Disables the rain effect's script while a Player-tagged collider is inside this trigger and
 * enables it again on exit. It reaches the Rain object under Assets by path on each event.
 */
using UnityEngine;

public class TunnelEnterExit : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GameObject.Find("Assets").transform.Find("Rain").GetComponent<DigitalRuby.RainMaker.RainScript>().enabled = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject.Find("Assets").transform.Find("Rain").GetComponent<DigitalRuby.RainMaker.RainScript>().enabled = true;
        }
    }
}
