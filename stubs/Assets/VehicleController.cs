// Stand-in for the vehicle controller asset (RCC_*): no driving physics, the host moves the truck;
// these keep the state the scripts set and read, and the links between truck, trailer and wheels.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
    public bool automaticGear = true;
    public float fuelInput;

    /// <summary>
    /// true stops the engine, false starts it.
    /// </summary>
    public void KillOrStartEngine(bool kill)
    {
        engineRunning = !kill;
    }
}

/// <summary>
/// One shared settings instance, reached as Instance or instance.
/// </summary>
public class RCC_Settings
{
    public enum ControllerType { Keyboard, Mobile }

    static RCC_Settings shared;

    public static RCC_Settings Instance
    {
        get
        {
            if (shared == null)
                shared = new RCC_Settings();
            return shared;
        }
    }

    public static RCC_Settings instance { get { return Instance; } }

    public ControllerType controllerType = ControllerType.Keyboard;
    public float fixedTimeStep = 0.02f;
}

public class RCC_DashboardInputs : MonoBehaviour
{
    /// <summary>
    /// The vehicle the dashboard shows; SetLabels binds it to the one now in the scene.
    /// </summary>
    public RCC_CarControllerV3 carController;

    public void SetLabels()
    {
        carController = FindObjectOfType<RCC_CarControllerV3>();
    }
}

public class RCC_TruckTrailer : MonoBehaviour
{
    /// <summary>
    /// The truck pulling this trailer.
    /// </summary>
    public RCC_CarControllerV3 carController;
}

public class RCC_WheelCollider : MonoBehaviour
{
    public RCC_CarControllerV3 carController;

    /// <summary>
    /// Binds the wheel to the vehicle above it, or for a trailer's wheel to the truck pulling it.
    /// </summary>
    public void SetCarController()
    {
        carController = GetComponentInParent<RCC_CarControllerV3>();
        RCC_TruckTrailer trailer = GetComponentInParent<RCC_TruckTrailer>();
        if (!carController && trailer)
            carController = trailer.carController;
    }
}

public class RCC_Chassis : MonoBehaviour
{
}
