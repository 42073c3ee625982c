/*
 * Trigger zone that reacts when the player's truck enters or leaves a delivery area, comparing its
 * own GameObject name with the current job's From and To fields. On entry it hides the guide
 * arrow; at the destination with the trailer attached it also shows the autopark prompt and wires
 * its button to JobFunctions.AutoPark. On leaving the pickup area without the trailer, it points
 * the arrow at the Trailer-tagged object. Leaving with the trailer attached hides the prompt.
 */
using UnityEngine;
using TrafficSystem;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

public class DeliverArea : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        // Only a collider under the Player-tagged vehicle with an RCC_CarControllerV3 above it
        // passes; a root collider has no parent and is ignored.
        if (collider.transform.parent != null && collider.transform.parent.tag == "Player")
            if (collider.transform.GetComponentInParent<RCC_CarControllerV3>() != null)
            {
                // The arrow is hidden on every qualifying entry, whatever the job state.
                GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(false);
                // A JobID of 0 skips the prompt, and this object's name must equal Prefs.Job.To.
                if (Prefs.Job.JobID != 0 && Prefs.Job.To == name && Prefs.IsTrailerContacted)
                {
                    GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>().ShowParkUi("button");
                    GameObject.Find("UI").transform.Find("Autopark").GetComponent<Animation>().Play();
                    // Clearing listeners before adding means repeated entries leave exactly one
                    // AutoPark callback on the button.
                    GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                    GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>().AutoPark(true);
                    });
                }
            }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.transform.parent != null && collider.transform.parent.tag == "Player")
            if (collider.transform.GetComponentInParent<RCC_CarControllerV3>() != null)
            {
                if (Prefs.Job.JobID != 0 && !Prefs.IsTrailerContacted)
                    if (Prefs.Job.From == name)
                    {
                        // The arrow looks at the Trailer-tagged object while following the truck's
                        // Chassis/Head child, so it guides the driver from the pickup area to the
                        // trailer.
                        GameObject.Find("Truck").transform.Find("Arrow").GetComponent<LookatTarget>().SetTarget(GameObject.FindWithTag("Trailer").transform);
                        GameObject.Find("Truck").transform.Find("Arrow").GetComponent<FollowTarget>().target =
                            collider.transform.GetComponentInParent<RCC_CarControllerV3>().transform.Find("Chassis/Head");
                        GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(true);
                    }

                // This branch does not check the area name, so leaving any delivery area with the
                // trailer attached hides the prompt and clears its button.
                if (Prefs.Job.JobID != 0 && Prefs.IsTrailerContacted)
                {
                    GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(false);
                    GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                }
            }
    }

}
