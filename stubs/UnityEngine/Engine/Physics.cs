// Stand-in for Unity's colliders and Physics.OverlapSphereNonAlloc (Unity engine): real sphere tests on positions and sizes, no simulation.
using System;

namespace UnityEngine
{
    /// <summary>A collider with no shape of its own counts as a point at its transform's position.</summary>
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal virtual bool OverlapsSphere(Vector3 centre, float radius)
        {
            return (transform.position - centre).sqrMagnitude <= radius * radius;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool OverlapsSphere(Vector3 point, float r)
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            float reach = worldRadius + r;
            return (transform.TransformPoint(center) - point).sqrMagnitude <= reach * reach;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>Closest point of the (rotated, scaled) box to the sphere's centre, compared with the radius.</summary>
        internal override bool OverlapsSphere(Vector3 point, float r)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            Vector3 half = size * 0.5f;
            Vector3 closest = new Vector3(
                Mathf.Clamp(local.x, center.x - half.x, center.x + half.x),
                Mathf.Clamp(local.y, center.y - half.y, center.y + half.y),
                Mathf.Clamp(local.z, center.z - half.z, center.z + half.z));
            return (transform.TransformPoint(closest) - point).sqrMagnitude <= r * r;
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        /// <summary>Fills results with the enabled colliders on active objects that touch the sphere, in scene order; returns how many.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            int count = 0;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (count >= results.Length)
                {
                    break;
                }
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.OverlapsSphere(position, radius))
                {
                    results[count++] = c;
                }
            }
            return count;
        }
    }
}
