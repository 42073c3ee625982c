/*
 * Offers the job list when a collider tagged PlayerTraffic enters this trigger. hasEntered keeps
 * the prompt from opening again while the player stays inside. Leaving closes the prompt.
 * Accepting pauses the game and opens the Navigation menu with its first job selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenJobList : MonoBehaviour
{
    private bool hasEntered;

    private void OnTriggerEnter(Collider c)
    {
        if (c.tag == "PlayerTraffic" && !hasEntered)
        {
            hasEntered = true;
            GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(true);
            // Old listeners are removed before adding, because the prompt is shared. Otherwise one
            // click would run every earlier listener as well.
            GameObject.Find("UI").transform.Find("ShowJobList/Bg/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
            GameObject.Find("UI").transform.Find("ShowJobList/Bg/Yes").GetComponent<Button>().onClick.AddListener(() => { ShowList(); });
        }
    }

    /// <summary>
    /// Runs for any collider leaving, whatever its tag.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        hasEntered = false;
        GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(false);
    }

    private void ShowList()
    {
        // The pause button's click handlers run first, and then the other tabs are hidden so that
        // only Navigation is visible.
        GameObject.Find("UI/Pause").GetComponent<Button>().onClick.Invoke();
        // Setting refreshedTime to 0 before the menu opens is the value JobList gets for this
        // visit.
        GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().refreshedTime = 0;
        GameObject.Find("UI/SettingsPanel/Header").GetComponent<MenuChange>().OnMenuChanged("Navigation");
        GameObject.Find("UI/SettingsPanel/Settings").gameObject.SetActive(false);
        GameObject.Find("UI/SettingsPanel/Controls").gameObject.SetActive(false);
        GameObject.Find("UI/SettingsPanel/Garage").gameObject.SetActive(false);
        GameObject.Find("UI/SettingsPanel/Navigation").gameObject.SetActive(true);
        // The NoJob button is pressed before Job1 is clicked and highlighted, which leaves the
        // first job selected.
        GameObject.Find("UI/SettingsPanel/Navigation/Panel/NoJob/Button").GetComponent<Button>().onClick.Invoke();
        GameObject.Find("UI/SettingsPanel/Navigation/Jobs/ScrollView/Viewport/Content/Job1").GetComponent<Button>().onClick.Invoke();
        GameObject.Find("UI/SettingsPanel/Navigation/Jobs/ScrollView/Viewport/Content/Job1").GetComponent<Image>().enabled = true;
        GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(false);
    }
}
