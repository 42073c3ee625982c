/*
 * Parking target that tracks a Trailer-tagged collider while it stays inside. If the trailer faces
 * more than 120 degrees away from the spot's yaw, a progress slider is driven by distance.
 * Otherwise a wrong-way prompt is shown. Reaching 95 percent calls AutoPark(false) and stops
 * tracking until the trailer re-enters.
 */
using TrafficSystem;
using UnityEngine;
using UnityEngine.UI;
public class ParkSpot : MonoBehaviour
{

    private bool entered;
    private string lastMenu = "";
    private float perc;
    private Slider slider;
    private JobFunctions jf;
    void Start()
    {
        slider = GameObject.Find("UI").transform.Find("Autopark/Bg/Slider").GetComponent<Slider>();
        jf = GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>();
        slider.value = 0.1f;
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.transform.parent != null && c.transform.parent.tag == "Trailer")
        {
            entered = true;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.transform.parent != null && c.transform.parent.tag == "Trailer")
        {
            entered = false;
            jf.ShowParkUi("buton");
            lastMenu = "";
        }
    }

    void OnTriggerStay(Collider c)
    {
        if (entered)
        {
            if (c.transform.parent == null || c.transform.parent.tag != "Trailer")
                return;

            // DeltaAngle gives -180 to 180, so after taking the absolute value the angle is 0 to
            // 180.
            float angle = Mathf.DeltaAngle(transform.rotation.eulerAngles.y, c.transform.rotation.eulerAngles.y);

            if (angle < 0)
            {
                angle *= -1;
            }
            string ui = "buton";
            if (angle > 120f)
            {
                Vector3 v = c.transform.position - transform.position;
                float d2 = v.sqrMagnitude;

                // perc falls linearly with squared distance: 0 units gives 100, about 2.9 units
                // (d2 8.5) gives 95, and about 13 units (d2 170) gives 0, going negative beyond
                // that.
                perc = 100 - (((d2) / 170f) * 100);

                ui = "slider";

                slider.value = perc / 100f;
                if (perc >= 95f)
                {
                    slider.value = 1f;
                    entered = false;
                    jf.AutoPark(false);
                    return;
                }
            }
            else
            {
                ui = "wrong";
            }

            // Only a change of menu reaches ShowParkUi, so it is not called on every physics step.
            if (ui != lastMenu)
            {
                jf.ShowParkUi(ui);
                lastMenu = ui;
            }
        }
    }

}
