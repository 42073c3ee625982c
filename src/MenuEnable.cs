/*
 * Switches the game in and out of a menu state. Enabled stops camera orbiting, mutes every active
 * AudioSource, starts a looping song on a newly added AudioSource and shows MenuNav. Disabled
 * undoes this and eases time back from near-standstill to normal speed with a coroutine.
 */
using System.Collections;
using UnityEngine;

public class MenuEnable : MonoBehaviour
{
    public AudioClip song;
    public GameObject MenuNav;

    public void Enabled()
    {
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.orbit = false;

        // Mute all the Other Audio
        var dAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (var d in dAudios)
        {
            d.mute = true;
        }

        AudioSource a = gameObject.AddComponent<AudioSource>();
        a.clip = song;
        a.volume = 0.7f;
        a.loop = true;
        a.Play();

        MenuNav.SetActive(true);
    }

    public void Disabled()
    {
        // A coroutine cannot start on an inactive object, so nothing is restored while this object
        // is inactive in the hierarchy.
        if (!gameObject.activeInHierarchy) return;
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.orbit = true;

        var dAudios = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
        // UnMute all the Other Audio
        foreach (var d in dAudios)
        {
            d.mute = false;
        }

        Time.timeScale = 0.02f;
        Time.fixedDeltaTime = 0.0004f;

        StartCoroutine(FadeTimeScale());

        Destroy(gameObject.GetComponent<AudioSource>());

        MenuNav.SetActive(false);
    }

    IEnumerator FadeTimeScale()
    {
        while (Time.timeScale < 1f)
        {
            // fixedDeltaTime rises by 0.02 times each timeScale step, matching the 0.0004/0.02
            // start, so physics steps stay in proportion. Starting from 0.02, about 25 steps take
            // timeScale past 1, and then the lines below set the final values.
            Time.timeScale += 0.04f;
            Time.fixedDeltaTime += 0.0008f;

            yield return new WaitForSeconds(.03f);
        }

        Time.fixedDeltaTime = RCC_Settings.instance.fixedTimeStep;
        Time.timeScale = 1f;
    }
}
