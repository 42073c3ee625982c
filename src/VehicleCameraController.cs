using UnityEngine;

/// <summary>
/// Sits on the main camera beside Init, which enables it once the intro is over. While enabled it
/// places the camera every frame by mode: TPS circles the driven truck through mouseOrbit,
/// FirstPerson sits at the truck's CameraPos child in the cab.
/// </summary>
public class VehicleCameraController : MonoBehaviour
{
    public enum CameraMode { TPS, FirstPerson }

    public CameraMode mode = CameraMode.TPS;
    /// <summary>
    /// The modes are plain objects made with the component, so Init can use mouseOrbit in its
    /// Awake, before this component has woken.
    /// </summary>
    public OrbitCameraMode mouseOrbit = new OrbitCameraMode();
    public FirstPersonCameraMode firstPerson = new FirstPersonCameraMode();
    /// <summary>
    /// Point the TPS camera circles, in the truck's axes; 1.2 up matches where Init's intro leaves
    /// the camera.
    /// </summary>
    public Vector3 targetOffset = new Vector3(0f, 1.2f, 0f);

    global::CameraMode current;
    Transform target;

    void OnEnable()
    {
        SetCamera();
    }

    /// <summary>
    /// Binds the current mode to the truck now driven (the child of Truck named Prefs.CurrentTruck,
    /// so a swapped-out truck still waiting for its Destroy is passed over), and sets Init's
    /// isInside and isInterior to whether the camera is in the cab.
    /// </summary>
    public void SetCamera()
    {
        Transform truck = GameObject.Find("Truck/" + Prefs.CurrentTruck).transform;
        bool inside = mode == CameraMode.FirstPerson;
        Init init = GetComponent<Init>();
        init.isInside = inside;
        init.isInterior = inside;

        current = inside ? (global::CameraMode)firstPerson : mouseOrbit;
        target = inside ? truck.Find("CameraPos") : truck;
        current.OnEnable(transform, target, targetOffset);
    }

    /// <summary>
    /// The Change Camera Button's handler: TPS and FirstPerson take turns.
    /// </summary>
    public void ChangeCamera()
    {
        mode = mode == CameraMode.TPS ? CameraMode.FirstPerson : CameraMode.TPS;
        SetCamera();
    }

    /// <summary>
    /// Runs after the truck has moved for the frame. z is the distance behind the target, which
    /// only the orbit uses.
    /// </summary>
    void LateUpdate()
    {
        current.Update(transform, target, targetOffset, mode == CameraMode.TPS ? mouseOrbit.distance + mouseOrbit._distance : 0f);
    }
}
