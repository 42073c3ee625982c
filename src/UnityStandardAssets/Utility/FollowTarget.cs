/*
 * Each LateUpdate places this object at the target's position plus a fixed world offset, which
 * defaults to 7.5 units up.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        // The target object to follow
        public Transform target;

        void LateUpdate()
        {
            transform.position = target.position + offset;
        }

        public Vector3 offset = new Vector3(0f, 7.5f, 0f);
    }
}
