// Stand-in for the spline asset (FluffyUnderware.Curvy...): a spline is the straight-line path
// through its CurvySplineSegment children in child order, in the spline's local space. A TF is the
// share of its length, 0 at the first point and 1 at the last. Generator modules build nothing here.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum OrientationAxisEnum { Forward, Backward }

    public class CurvySpline : MonoBehaviour
    {
        /// <summary>
        /// Local positions of the control points, in child order.
        /// </summary>
        List<Vector3> Points()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Transform child in transform)
            {
                if (child.GetComponent<CurvySplineSegment>())
                    points.Add(child.localPosition);
            }
            return points;
        }

        public float Length
        {
            get
            {
                List<Vector3> points = Points();
                float length = 0;
                for (int i = 1; i < points.Count; i++)
                    length += Vector3.Distance(points[i - 1], points[i]);
                return length;
            }
        }

        /// <summary>
        /// TF of the point on the path nearest to a point in the spline's local space; 0 for a path
        /// of no length.
        /// </summary>
        public float GetNearestPointTF(Vector3 localPosition)
        {
            List<Vector3> points = Points();
            float along = 0, bestAlong = 0, bestDistance = float.MaxValue;
            for (int i = 1; i < points.Count; i++)
            {
                Vector3 from = points[i - 1];
                Vector3 segment = points[i] - from;
                float segmentLength = segment.magnitude;
                float t = segmentLength > 0 ? Mathf.Clamp01(Vector3.Dot(localPosition - from, segment) / (segmentLength * segmentLength)) : 0;
                float distance = Vector3.Distance(localPosition, from + segment * t);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    bestAlong = along + segmentLength * t;
                }
                along += segmentLength;
            }
            return along > 0 ? bestAlong / along : 0;
        }

        /// <summary>
        /// Local position at a TF (clamped to 0..1), and the path's local direction there.
        /// </summary>
        internal Vector3 Interpolate(float tf, out Vector3 direction)
        {
            List<Vector3> points = Points();
            direction = Vector3.zero;
            if (points.Count == 0)
                return Vector3.zero;
            float remaining = Mathf.Clamp01(tf) * Length;
            for (int i = 1; i < points.Count; i++)
            {
                Vector3 segment = points[i] - points[i - 1];
                float segmentLength = segment.magnitude;
                if (segmentLength <= 0)
                    continue;
                direction = segment / segmentLength;
                if (remaining <= segmentLength || i == points.Count - 1)
                    return points[i - 1] + direction * Mathf.Min(remaining, segmentLength);
                remaining -= segmentLength;
            }
            return points[points.Count - 1];
        }
    }

    public class CurvySplineSegment : MonoBehaviour
    {
        /// <summary>
        /// Turns the point to face along the path: toward the next point, or for the last one away
        /// from the one before. The flag is taken as callers pass it; nothing else depends on it here.
        /// </summary>
        public void BakeOrientation(bool now)
        {
            Transform spline = transform.parent;
            if (!spline)
                return;
            Transform previous = null, next = null;
            bool passed = false;
            foreach (Transform point in spline)
            {
                if (!point.GetComponent<CurvySplineSegment>())
                    continue;
                if (point == transform)
                    passed = true;
                else if (!passed)
                    previous = point;
                else
                {
                    next = point;
                    break;
                }
            }
            Vector3 direction = next ? next.position - transform.position : previous ? transform.position - previous.position : Vector3.zero;
            if (direction != Vector3.zero)
                transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}

namespace FluffyUnderware.Curvy.Controllers
{
    /// <summary>
    /// Holds its object at a place on a spline. Nothing moves it along by itself here.
    /// </summary>
    public class SplineController : MonoBehaviour
    {
        public CurvySpline Spline;
        public OrientationAxisEnum OrientationAxis = OrientationAxisEnum.Forward;

        float initialPosition;

        /// <summary>
        /// A TF on Spline. Setting it puts the object there at once, even while inactive, facing
        /// along the path (Forward) or against it (Backward).
        /// </summary>
        public float InitialPosition
        {
            get { return initialPosition; }
            set
            {
                initialPosition = value;
                if (!Spline)
                    return;
                Vector3 direction;
                Vector3 local = Spline.Interpolate(value, out direction);
                transform.position = Spline.transform.TransformPoint(local);
                Vector3 facing = Spline.transform.rotation * (OrientationAxis == OrientationAxisEnum.Backward ? -direction : direction);
                if (facing != Vector3.zero)
                    transform.rotation = Quaternion.LookRotation(facing);
            }
        }
    }
}

namespace FluffyUnderware.Curvy.Generator.Modules
{
    /// <summary>
    /// The generator's input: the spline its output follows.
    /// </summary>
    public class InputSplinePath : MonoBehaviour
    {
        public CurvySpline Spline;
    }
}
