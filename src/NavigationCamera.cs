/*
 * Map camera that renders by hand about every 0.087 s. Each step it sits height units above the
 * first RCC_CarControllerV3 found and distance units behind it along an eased yaw, then looks at
 * the vehicle. An optional replacement shader is keyed on RenderType.
 */
using UnityEngine;
using System.Collections;

public class NavigationCamera : MonoBehaviour
{
    public Shader navShader;
    private Camera cam;
    public Transform target;
    private float currentRotationAngle;
    private WaitForSeconds shortWait = new WaitForSeconds(0.0866666666666667f);
    public float distance = 80;
    public float height = 70;

    void Start()
    {
        if (navShader != null)
        {
            GetComponent<Camera>().SetReplacementShader(navShader, "RenderType");
        }
        cam = GetComponent<Camera>();
        target = FindObjectOfType<RCC_CarControllerV3>().transform;
        StartCoroutine(DelayedRendering());
    }

    public IEnumerator DelayedRendering()
    {
        while (true)
        {
            // The lerp factor uses the frame's deltaTime: at 60 fps it is about 0.25, so each step
            // closes roughly a quarter of the yaw gap.
            currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, Time.deltaTime * 15.0f);

            transform.position = new Vector3(target.position.x, target.position.y + height, target.position.z);

            transform.position -= Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;

            transform.LookAt(target);

            cam.Render();
            yield return shortWait;
        }
    }

}
