// Stand-in for the Unity engine's plain 2D physics (UnityEngine.Rigidbody2D, Collider2D, Physics2D,
// LayerMask): rigidbodies move by their velocity, colliders are axis-aligned boxes, and a pair that
// starts to overlap gets OnCollisionEnter2D on both sides. No bounce or push-back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only velocity is kept here; no gravity, mass or drag act on the body, unlike Unity,
        /// where a dynamic body falls under gravity unless its gravity scale is zero.
        /// </summary>
        public Vector2 velocity;
    }

    /// <summary>A box of the host's size around its transform.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>moved stretches this box back along a step's movement, so that fast boxes do not pass through.</summary>
        internal bool Overlaps(Vector2 center, Vector2 otherSize, Vector2 moved = default)
        {
            Vector2 distance = (Vector2)transform.position - moved / 2 - center;
            // The box ignores the transform's rotation and localScale, unlike Unity's box
            // colliders, which turn and scale with their transform.
            return Math.Abs(distance.x) < (size.x + otherSize.x + Math.Abs(moved.x)) / 2 && Math.Abs(distance.y) < (size.y + otherSize.y + Math.Abs(moved.y)) / 2;
        }
    }

    /// <summary>The other side of the contact.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider is filled in here, while Unity's hit also reports the point, normal
        /// and distance.
        /// </summary>
        public Collider2D collider;
        public Transform transform => collider.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>Unity's built-in layers; the host names the user layers from 6 on.</summary>
        public static readonly string[] names = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
        }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            Ignore(ignoredPairs, (collider1, collider2), (collider2, collider1), ignore);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            Ignore(ignoredLayers, (layer1, layer2), (layer2, layer1), ignore);
        }

        private static void Ignore<T>(HashSet<T> set, T pair, T reversed, bool ignore)
        {
            if (ignore)
            {
                set.Add(pair);
                set.Add(reversed);
            }
            else
            {
                set.Remove(pair);
                set.Remove(reversed);
            }
        }

        private static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
        }

        /// <summary>The nearest box that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            direction = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 low = (Vector2)c.transform.position - c.size / 2, high = (Vector2)c.transform.position + c.size / 2;
                float enter = 0, exit = distance;
                if (Slab(origin.x, direction.x, low.x, high.x, ref enter, ref exit) && Slab(origin.y, direction.y, low.y, high.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        // Narrows [enter, exit] to the part of the ray inside the box along one axis.
        private static bool Slab(float origin, float direction, float low, float high, ref float enter, ref float exit)
        {
            if (Math.Abs(direction) < 1E-09f) return origin >= low && origin <= high;
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle is ignored here, so the query box is always axis-aligned, while Unity
            // turns it by that many degrees.
            return Colliders(layerMask).Where(c => c.Overlaps(point, size)).ToArray();
        }

        /// <summary>One physics step: moves the rigidbodies, then sends OnCollisionEnter2D for new contacts.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);

            Collider2D[] all = Colliders(~0).ToArray();
            Rigidbody2D[] bodies = all.Select(c => c.GetComponent<Rigidbody2D>()).ToArray();
            Vector2[] moved = bodies.Select(body => body == null ? Vector2.zero : body.velocity * Time.fixedDeltaTime).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((bodies[i] != null || bodies[j] != null)
                        && !ignoredPairs.Contains((a, b)) && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))
                        && a.Overlaps(b.transform.position, b.size, moved[i] - moved[j]))
                        now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now)
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                {
                    PlayerLoop.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    PlayerLoop.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            touching = now;
        }
    }
}
