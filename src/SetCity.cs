/*
 * Marks a trigger zone as a city: while a Player-tagged collider is inside, Prefs.CurrentCity
 * holds this object's name, and leaving sets it to empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCity : MonoBehaviour
{
    [System.Serializable]
    public class Job
    {
        public Custom.Cities City;
        public int Km;
    }

    public Job[] jobs = new Job[0];

    void OnTriggerEnter(Collider c)
    {
        if(c.tag == "Player")
        {
            Prefs.CurrentCity = transform.name;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.tag == "Player")
        {
            Prefs.CurrentCity = "";
        }
    }
}
