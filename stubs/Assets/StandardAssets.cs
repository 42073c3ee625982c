// Stand-in for the standard assets: the camera helper LookatTarget, and the image effects namespace
// (named only in a using line, so it holds an empty internal placeholder).
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// Turns its object toward the target every frame, after the frame's movement.
    /// </summary>
    public class LookatTarget : MonoBehaviour
    {
        Transform target;

        public void SetTarget(Transform newTarget)
        {
            target = newTarget;
        }

        void LateUpdate()
        {
            if (target)
                transform.LookAt(target);
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    internal class Placeholder
    {
    }
}
