using UnityEngine;

/// <summary>
/// On UI/Controls: the game's mobile controls. Its children Buttons, Tilt and SteeeringWheel are
/// the three control sets, in the order Prefs.Controller numbers them (0 buttons, 1 tilt, 2
/// steering wheel); only the chosen one is shown.
/// </summary>
public class RCC_MobileButtons : MonoBehaviour
{
    /// <summary>
    /// Steering sensitivity from the settings slider; SteeringWheel.SetChanges applies it.
    /// </summary>
    [HideInInspector] public float sensitivity;
    /// <summary>
    /// The truck the controls drive; SetController rebinds it after a truck swap.
    /// </summary>
    [HideInInspector] public RCC_CarControllerV3 carController;

    static readonly string[] controlSets = { "Buttons", "Tilt", "SteeeringWheel" };

    /// <summary>
    /// Read here too, as Init's Start can reach SteeringWheel.SetChanges before it sets the value.
    /// </summary>
    void Awake()
    {
        sensitivity = Prefs.Sensitivity;
    }

    void Start()
    {
        SetController();
    }

    /// <summary>
    /// Stores the choice in Prefs.Controller and shows its control set.
    /// </summary>
    public void ChangeController(int controller)
    {
        Prefs.Controller = controller;
        ShowControls(controller);
    }

    void ShowControls(int controller)
    {
        for (int i = 0; i < controlSets.Length; i++)
        {
            transform.Find(controlSets[i]).gameObject.SetActive(i == controller);
        }
    }

    /// <summary>
    /// Binds the controls to the truck now driven (the child of Truck named Prefs.CurrentTruck) and
    /// shows the stored control set.
    /// </summary>
    public void SetController()
    {
        carController = GameObject.Find("Truck/" + Prefs.CurrentTruck).GetComponent<RCC_CarControllerV3>();
        ShowControls(Prefs.Controller);
    }
}
