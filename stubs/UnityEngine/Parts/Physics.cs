// Stand-in for Unity's physics parts, not Unity's own code: there is no physics step; bodies and
// joints hold their values, and contacts are passed in by the host (EngineLoop.Trigger/Collide).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void Sleep() { }
        public void WakeUp() { }
    }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 connectedAnchor;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>The nearest Rigidbody on this object or its parents.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>World-space box around the collider; a point at the object for a plain Collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The box's eight corners taken through the transform, then boxed on the world axes.</summary>
        public override Bounds bounds
        {
            get
            {
                Bounds box = new Bounds(transform.TransformPoint(center - size * 0.5f), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1);
                    box.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, corner)));
                }
                return box;
            }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Colliders on active objects, triggers included, whose bounds come within radius
        /// of position.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new System.Collections.Generic.List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if ((collider.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(collider);
            }
            return found.ToArray();
        }
    }

    /// <summary>A contact as the host reports it (EngineLoop.Collide).</summary>
    public class Collision
    {
        public Vector3 relativeVelocity;
    }
}
