/*
 * Renders the attached camera manually about every 0.05 seconds instead of every frame. The loop
 * restarts on each enable and stops on disable.
 */
using UnityEngine;
using System.Collections;

public class MirrorCamera : MonoBehaviour
{
    private Camera cam;
    private WaitForSeconds shortWait = new WaitForSeconds(.05f);

    void OnEnable()
    {
        cam = GetComponent<Camera>();

        // Stopping first keeps two render loops from running at once.
        this.StopAllCoroutines();
        StartCoroutine(DelayedRendering());
    }

    public IEnumerator DelayedRendering()
    {
        while (true)
        {
            cam.Render();
            yield return shortWait;
        }
    }

    void OnDisable()
    {
        this.StopAllCoroutines();
    }

}
