using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On UI/DashBoard. Binds the dashboard's buttons to the truck now driven, serves fuel and repairs
/// wherever the truck stands, and couples the job trailer from the ConnectTrailer control.
/// </summary>
public class DashboardButtons : MonoBehaviour
{
    void Start()
    {
        Button connect = GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").GetComponent<Button>();
        connect.onClick.RemoveAllListeners();
        connect.onClick.AddListener(ConnectTrailer);
        SetButtons();
    }

    /// <summary>
    /// Headlights Button toggles the Chassis/Lights of the truck now driven, Change Camera Button
    /// switches the camera mode, and Wipers Button steps WeatherTs.wiperSpeed 0 -> 1 -> 2 -> 0. The
    /// old listeners go first, so no button still reaches a truck that has been swapped out.
    /// </summary>
    public void SetButtons()
    {
        Transform dashboard = GameObject.Find("UI/DashBoard").transform;
        GameObject lights = GameObject.Find("Truck/" + Prefs.CurrentTruck).transform.Find("Chassis/Lights").gameObject;
        VehicleCameraController vcc = Camera.main.GetComponent<VehicleCameraController>();

        Button headlights = dashboard.Find("Headlights Button").GetComponent<Button>();
        headlights.onClick.RemoveAllListeners();
        headlights.onClick.AddListener(() => { lights.SetActive(!lights.activeSelf); });

        Button changeCamera = dashboard.Find("Change Camera Button").GetComponent<Button>();
        changeCamera.onClick.RemoveAllListeners();
        changeCamera.onClick.AddListener(() => { vcc.ChangeCamera(); });

        WeatherTs weather = FindObjectOfType<WeatherTs>();
        Button wipers = dashboard.Find("Wipers Button").GetComponent<Button>();
        wipers.onClick.RemoveAllListeners();
        wipers.onClick.AddListener(() => { weather.wiperSpeed = (weather.wiperSpeed + 1) % 3; });
    }

    /// <summary>
    /// Roadside refuel: fills the tank as RepairAndGas.Gas does at a station. price is the whole
    /// charge, taken unless the refuel was earned by a video.
    /// </summary>
    public void GasService(bool isRewarded, int price)
    {
        Prefs.Fuel = 1;
        Serve("Fuel", "卡车重新装载！", isRewarded, price);
    }

    /// <summary>
    /// Roadside repair, as RepairAndGas.Repair does at a station, charged the same way as
    /// GasService.
    /// </summary>
    public void RepairService(bool isRewarded, int price)
    {
        Prefs.TruckDamage = 1;
        Serve("TruckDamage", "卡车修复完毕！", isRewarded, price);
    }

    /// <summary>
    /// Fills the gauge, closes the station prompt, charges price unless rewarded, and shows the
    /// gauge's message for 3 s. The message is found through its gauge, as it is hidden between uses.
    /// </summary>
    void Serve(string gauge, string text, bool isRewarded, int price)
    {
        GameObject.Find("UI/DashBoard/" + gauge + "/Radial").GetComponent<Image>().fillAmount = 1;
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
        if (!isRewarded)
        {
            Prefs.Money -= price;
            Prefs.MoneySpent += price;
        }
        GameObject message = GameObject.Find("UI/DashBoard/" + gauge).transform.Find("Message").gameObject;
        message.SetActive(true);
        message.transform.Find("Image/Text").GetComponent<Text>().text = text;
        StartCoroutine(HideMessage(message));
    }

    IEnumerator HideMessage(GameObject message)
    {
        yield return new WaitForSeconds(3);
        message.SetActive(false);
    }

    /// <summary>
    /// Handler of UI/Controls/ConnectTrailer, which ConnectCollider shows while the hitches meet.
    /// Couples the job trailer as Init.SpawnTrailer does for a coupled start (joint to the truck's
    /// body, trailer no longer kinematic, both Static objects off), hides the guide arrow and the
    /// control, then reveals the hidden route, which starts the progress tracking.
    /// </summary>
    public void ConnectTrailer()
    {
        GameObject truck = GameObject.Find("Truck/" + Prefs.CurrentTruck);
        GameObject trailer = GameObject.FindWithTag("Trailer");
        Vector3 connectPoint = truck.transform.Find("Static/ConnectPoint").localPosition;

        truck.transform.Find("Static").gameObject.SetActive(false);
        trailer.transform.Find("Static").gameObject.SetActive(false);
        trailer.GetComponent<ConfigurableJoint>().connectedBody = truck.GetComponent<Rigidbody>();
        trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, connectPoint.y, connectPoint.z);
        trailer.GetComponent<Rigidbody>().isKinematic = false;

        GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(false);
        GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject.SetActive(false);

        Prefs.IsTrailerContacted = true;
        Camera.main.GetComponent<Init>().SetNavigation(false, true);
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
    }
}
