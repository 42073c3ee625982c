using UnityEngine;

/// <summary>
/// Third-person mode of VehicleCameraController: the camera looks at the truck from z units behind
/// it and keeps that place as the truck turns. Dragging (the Mouse X and Mouse Y axes) turns it
/// around the truck, but only while orbit is set.
/// </summary>
[System.Serializable]
public class OrbitCameraMode : CameraMode
{
    /// <summary>
    /// MenuEnable clears this while the pause menu is open, so a drag on the menu leaves the camera
    /// still.
    /// </summary>
    public bool orbit = true;
    public float distance = 10f;
    /// <summary>
    /// Added to distance while a trailer is coupled, so the trailer stays in view; set by SetTrailer.
    /// </summary>
    [HideInInspector] public float _distance;
    public float trailerDistance = 8f;
    /// <summary>
    /// Degrees turned per unit of axis input. The underscored copies are the ones in use:
    /// Init.SetResolution multiplies them by the resolution factor, since the same drag covers
    /// fewer pixels on a scaled-down screen.
    /// </summary>
    public float horizontalSpeed = 3f;
    public float verticalSpeed = 1.5f;
    [HideInInspector] public float _horizontalSpeed = 3f;
    [HideInInspector] public float _verticalSpeed = 1.5f;
    public string horizontalAxis = "Mouse X";
    public string verticalAxis = "Mouse Y";
    /// <summary>
    /// Starting pitch, the 15 degrees at which Init's intro hands over, and its limits.
    /// </summary>
    public float pitch = 15f;
    public float minPitch = -5f;
    public float maxPitch = 60f;

    /// <summary>
    /// Yaw relative to the truck's heading, and pitch.
    /// </summary>
    float x;
    float y;

    /// <summary>
    /// Sets _distance by whether a Trailer-tagged object is there and coupled. The coupling is asked
    /// too because the callers that remove the trailer call this in the same frame as its Destroy,
    /// while it can still be found.
    /// </summary>
    public void SetTrailer()
    {
        _distance = Prefs.IsTrailerContacted && GameObject.FindWithTag("Trailer") != null ? trailerDistance : 0f;
    }

    /// <summary>
    /// Back to straight behind the truck at the starting pitch.
    /// </summary>
    public override void OnEnable(Transform self, Transform target, Vector3 targetOffset)
    {
        x = 0f;
        y = pitch;
    }

    public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
    {
        if (orbit)
        {
            x += GetInputForAxis(horizontalAxis) * _horizontalSpeed;
            y = Mathf.Clamp(y - GetInputForAxis(verticalAxis) * _verticalSpeed, minPitch, maxPitch);
        }

        self.rotation = Quaternion.Euler(y, target.eulerAngles.y + x, 0f);
        self.position = target.position + self.rotation * (targetOffset + new Vector3(0f, 0f, -z));
    }
}
