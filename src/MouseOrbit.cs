/*
 * Orbits the camera around target. In the editor it follows mouse drags with the left button, and
 * on devices it follows a single moving touch. x holds yaw and y holds pitch, both taken from the
 * starting rotation. The camera sits 1 unit above the target and distance units behind it along
 * the current rotation. Only the mouse path scales yaw by distance and reads the scroll wheel.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    /// <summary>
    /// Yaw and pitch in degrees, starting from the transform's current angles.
    /// </summary>
    private float x = 0.0f;
    private float y = 0.0f;

    private bool isEditor;

    private Touch touch;

    // Use this for initialization
    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        if (Application.isEditor)
        {
            isEditor = true;
        }
    }

    void LateUpdate()
    {
        if (isEditor)
        {
            if (target && Input.GetMouseButton(0))
            {
                // The yaw step grows with distance, so the turn speed on screen stays about the
                // same when zoomed out.
                x += Input.GetAxis("Mouse X") * xSpeed * distance * 0.02f;
                y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);

                Quaternion rotation = Quaternion.Euler(y, x, 0);

                // Each scroll unit moves the camera 5 units, and the result is kept within
                // distanceMin and distanceMax.
                distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

                // The 1.0 lifts the camera one unit above the orbit line before rotating.
                Vector3 negDistance = new Vector3(0.0f, 1.0f, -distance);
                Vector3 position = rotation * negDistance + target.position;

                transform.rotation = rotation;
                transform.position = position;
            }
        }
        else
        {
            // Two or more touches are ignored, and only a moving touch rotates the camera.
            if (target && Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    touch = Input.GetTouch(0);
                    x += touch.deltaPosition.x * xSpeed * 0.02f;
                    y -= touch.deltaPosition.y * ySpeed * 0.02f;
                    y = ClampAngle(y, yMinLimit, yMaxLimit);

                    Quaternion rotation = Quaternion.Euler(y, x, 0);

                    Vector3 negDistance = new Vector3(0.0f, 1.0f, -distance);
                    Vector3 position = rotation * negDistance + target.position;

                    transform.rotation = rotation;
                    transform.position = position;
                }
            }
        }
    }

    /// <summary>
    /// Wraps by 360 only once, then clamps. For example, -370 becomes -10, which stays inside -20
    /// to 80.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
