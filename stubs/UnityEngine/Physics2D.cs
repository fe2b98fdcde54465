// Stand-in for the engine's 2D physics queries (not the engine's code): Physics2D.Raycast against the scene's
// active, enabled box colliders, with RaycastHit2D, Collider2D and BoxCollider2D; and BoxCollider, a plain component.
// Boxes are axis-aligned: the transform's rotation is not taken into account.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;

        /// <summary>The shape's centre relative to the transform, in local units.</summary>
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        /// <summary>Whether the world point lies inside the shape.</summary>
        public abstract bool OverlapPoint(Vector2 point);

        // The world rectangle the shape covers, for the ray test.
        internal abstract void Bounds(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

        /// <summary>The box's width and height in local units.</summary>
        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale, pos = transform.position;
            var centre = new Vector2(pos.x + offset.x * scale.x, pos.y + offset.y * scale.y);
            var half = new Vector2(Math.Abs(m_Size.x * scale.x) / 2f, Math.Abs(m_Size.y * scale.y) / 2f);
            min = centre - half;
            max = centre + half;
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Bounds(out var min, out var max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    /// <summary>A 3D box collider: only a component here, nothing queries it.</summary>
    public class BoxCollider : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public Transform transform => collider != null ? collider.transform : null;

        internal RaycastHit2D(Collider2D collider) { this.collider = collider; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The first collider along the ray from origin; with a zero direction, the first collider that
        /// contains origin. No hit has a null collider.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToList();
            if (direction.magnitude < 1e-6f)
                return new RaycastHit2D(colliders.FirstOrDefault(c => c.OverlapPoint(origin)));

            Collider2D best = null;
            float bestDistance = float.PositiveInfinity;
            Vector2 dir = direction / direction.magnitude;
            foreach (var c in colliders)
            {
                c.Bounds(out var min, out var max);
                if (Entry(origin, dir, min, max, out float distance) && distance < bestDistance)
                {
                    best = c;
                    bestDistance = distance;
                }
            }
            return new RaycastHit2D(best);
        }

        // Slab test: the distance along dir at which the ray enters the box (0 when it starts inside).
        static bool Entry(Vector2 o, Vector2 dir, Vector2 min, Vector2 max, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            distance = 0f;
            float[] oo = { o.x, o.y }, dd = { dir.x, dir.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                near = Math.Max(near, t1);
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }
}
