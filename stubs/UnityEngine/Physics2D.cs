// Stand-in for the Unity engine's 2D physics: axis-aligned boxes only (rotation ignored), bodies,
// trigger messages, raycasts and box overlaps, as ../shared/engine-stand-in.md describes. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// Only the position and offset place the box; the transform's rotation and scale are
        /// ignored, unlike Unity, where both change the collider's shape.
        /// </summary>
        internal Vector2 center => (Vector2)transform.position + offset;
        internal Vector2 min => center - size / 2;
        internal Vector2 max => center + size / 2;
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Velocity changes at once and Force mode scales by Time.deltaTime, unlike Unity,
            // which applies forces during its next physics step over the fixed timestep.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D nearest = default;
            float nearestT = float.MaxValue;
            foreach (BoxCollider2D box in OnLayers(layerMask))
            {
                // Slabs: the segment enters the box at tEnter through the face of normal; from inside,
                // tEnter stays 0 and the normal -d.
                float tEnter = 0, tExit = distance;
                Vector2 normal = -d;
                if (Slab(origin.x, d.x, box.min.x, box.max.x, new Vector2(-Math.Sign(d.x), 0), ref tEnter, ref tExit, ref normal)
                    && Slab(origin.y, d.y, box.min.y, box.max.y, new Vector2(0, -Math.Sign(d.y)), ref tEnter, ref tExit, ref normal)
                    && tEnter < tExit && tEnter < nearestT)
                {
                    nearestT = tEnter;
                    nearest = new RaycastHit2D { point = origin + d * tEnter, normal = normal, collider = box };
                }
            }
            return nearest;
        }

        /// <summary>
        /// The angle argument is ignored, unlike Unity, which rotates the query box by it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Vector2 min = point - size / 2, max = point + size / 2;
            return OnLayers(layerMask).Where(b => Overlap(min, max, b.min, b.max)).ToArray();
        }

        static IEnumerable<BoxCollider2D> OnLayers(int layerMask) => Engine.Live<BoxCollider2D>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0);

        static bool Slab(float o, float d, float min, float max, Vector2 face, ref float tEnter, ref float tExit, ref Vector2 normal)
        {
            if (d == 0)
            {
                return o > min && o < max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (Math.Min(t1, t2) > tEnter)
            {
                tEnter = Math.Min(t1, t2);
                normal = face;
            }
            tExit = Math.Min(tExit, Math.Max(t1, t2));
            return true;
        }

        static bool Overlap(Vector2 aMin, Vector2 aMax, Vector2 bMin, Vector2 bMax) =>
            aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;

        // One step: bodies move and are pushed out of solid boxes, then trigger messages go out.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            BoxCollider2D[] boxes = Engine.Live<BoxCollider2D>();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                if (!body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * dt;
                }
                body.transform.position += (Vector3)(body.velocity * dt);
                BoxCollider2D mine = body.GetComponent<BoxCollider2D>();
                if (body.isKinematic || mine == null || mine.isTrigger)
                {
                    continue;
                }
                foreach (BoxCollider2D other in boxes.Where(b => !b.isTrigger && b.gameObject != body.gameObject))
                {
                    if (!Overlap(mine.min, mine.max, other.min, other.max))
                    {
                        continue;
                    }
                    Vector2 a = mine.center, b = other.center;
                    float dx = (mine.size.x + other.size.x) / 2 - Math.Abs(a.x - b.x);
                    float dy = (mine.size.y + other.size.y) / 2 - Math.Abs(a.y - b.y);
                    if (dx < dy)
                    {
                        body.transform.position += new Vector3(a.x < b.x ? -dx : dx, 0);
                        body.velocity = new Vector2(0, body.velocity.y);
                    }
                    else
                    {
                        body.transform.position += new Vector3(0, a.y < b.y ? -dy : dy);
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        || !Overlap(a.min, a.max, b.min, b.max))
                    {
                        continue;
                    }
                    string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    now.Add((a, b));
                    Engine.SendToObject(a.gameObject, message, b);
                    Engine.SendToObject(b.gameObject, message, a);
                }
            }
            // No OnTriggerExit2D goes out when a pair stops overlapping, nor any OnCollision
            // message, unlike Unity, which sends both.
            touching = now;
        }
    }
}
