using UnityEngine;

/// <summary>
/// Cab mode of VehicleCameraController: the camera takes the place and heading of its target, the
/// truck's CameraPos child.
/// </summary>
[System.Serializable]
public class FirstPersonCameraMode : CameraMode
{
    public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
    {
        self.position = target.position;
        self.rotation = target.rotation;
    }
}
