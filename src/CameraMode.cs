/*
 * Base camera mode whose lifecycle hooks do nothing until a subclass overrides them. Each hook
 * receives the camera transform, its target and an offset, and a static helper reads input axes.
 */
using UnityEngine;

public class CameraMode
{
    public virtual void Initialize(Transform self)
    {
    }

    public virtual void OnEnable(Transform self, Transform target, Vector3 targetOffset)
    {
    }

    public virtual void Reset(Transform self, Transform target, Vector3 targetOffset)
    {
    }

    public virtual void Update(Transform self, Transform target, Vector3 targetOffset, float z)
    {
    }

    public virtual void OnDisable(Transform self, Transform target, Vector3 targetOffset)
    {
    }

    /// <summary>
    /// Return axis value.
    /// </summary>
    public static float GetInputForAxis(string axisName)
    {
        // A null or empty axis name returns 0 without querying input, so an unbound axis reads as
        // zero.
        if (!string.IsNullOrEmpty(axisName))
        {
            return Input.GetAxis(axisName);
        }
        
        return 0;
    }
}
