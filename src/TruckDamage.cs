using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each truck prefab, and added to the job trailer with isTrailer set. Every collision wears the
/// matching condition, Prefs.TruckDamage or Prefs.TrailerDamage (1 intact, 0 wrecked), by the impact
/// speed times damagePerSpeed, never below 0. At the default 0.005 a 10 m/s (36 km/h) hit takes
/// 0.05, so 200 m/s of hits in all wreck it. The truck's value shows on the dashboard gauge; the
/// trailer's is the cargo damage that the job menu and JobDone read.
/// </summary>
public class TruckDamage : MonoBehaviour
{
    public bool isTrailer;
    public float damagePerSpeed = 0.005f;

    void OnCollisionEnter(Collision collision)
    {
        float damage = collision.relativeVelocity.magnitude * damagePerSpeed;

        if (isTrailer)
        {
            Prefs.TrailerDamage = Mathf.Max(0f, Prefs.TrailerDamage - damage);
        }
        else
        {
            Prefs.TruckDamage = Mathf.Max(0f, Prefs.TruckDamage - damage);
            GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;
        }
    }
}
