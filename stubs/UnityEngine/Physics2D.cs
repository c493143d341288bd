// Stand-in for the Unity engine's 2D physics queries (colliders as axis-aligned boxes, overlap
// circles, rays, layer masks), written from what src/ calls. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 boxSize = Vector2.one;
        internal bool sized;

        public Bounds bounds
        {
            get
            {
                var sprite = GetComponent<SpriteRenderer>();
                if (!sized && sprite) return sprite.bounds;
                Vector3 scale = transform.lossyScale;
                // Unity rotates a box collider with its transform and applies its offset. Here the
                // box stays axis-aligned around the position, with no offset.
                return new Bounds(transform.position, new Vector3(boxSize.x * Mathf.Abs(scale.x), boxSize.y * Mathf.Abs(scale.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size
        {
            get { return boxSize; }
            set
            {
                boxSize = value;
                sized = true;
            }
        }
    }

    /// <summary>
    /// Unity collides with the polygon's points. Here a polygon collider is a box: the sprite's
    /// bounds, or else a unit box scaled by the transform.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unity reads layer names from the project's settings; this stub uses a fixed list.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "DragableObjects" };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider2D> InMask(int layerMask)
        {
            return Host.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);
        }

        internal static bool Overlaps(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return InMask(layerMask).Where(c =>
            {
                Bounds b = c.bounds;
                float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            var d = length == 0 ? Vector2.zero : new Vector2(direction.x / length, direction.y / length);
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in InMask(layerMask))
            {
                Bounds b = c.bounds;
                float near = 0, far = float.PositiveInfinity;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far) && near <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = near });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
