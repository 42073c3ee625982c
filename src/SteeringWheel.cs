using UnityEngine;

/// <summary>
/// The on-screen wheel, UI/Controls/SteeeringWheel/Steering Wheel. Its screen position is kept in
/// PlayerPrefs steerx and steery (stored by Init on the first run).
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    /// <summary>
    /// Degrees the wheel turns for full lock at sensitivity 0. SetChanges divides it by one plus the
    /// sensitivity into maximumSteeringAngle, so a more sensitive wheel needs less turning.
    /// </summary>
    public float steeringAngle = 270f;
    [HideInInspector] public float maximumSteeringAngle = 270f;

    /// <summary>
    /// Puts the wheel back at its stored place and applies RCC_MobileButtons.sensitivity, after the
    /// resolution or the sensitivity has changed.
    /// </summary>
    public void SetChanges()
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.position = new Vector3(PlayerPrefs.GetFloat("steerx"), PlayerPrefs.GetFloat("steery"), rect.position.z);
        maximumSteeringAngle = steeringAngle / (1f + GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity);
    }
}
