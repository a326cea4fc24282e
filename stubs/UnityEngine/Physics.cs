// Stand-in for the Unity engine's 2D physics (UnityEngine): circles and axis-aligned boxes, rays and
// circle casts, bodies moved by their velocity with no gravity, and the trigger and collision
// messages of each frame. SphereCollider and CharacterController are the 3D parts the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 center { get { return transform.position; } }

        internal bool Counts { get { return enabled && gameObject.activeInHierarchy; } }

        public bool OverlapPoint(Vector2 point)
        {
            return Counts && ClosestPoint(point) == point;
        }

        /// <summary>The point of the shape nearest to the given one; the point itself when inside.</summary>
        internal abstract Vector2 ClosestPoint(Vector2 point);

        /// <summary>How far a circle of the given radius moves from origin along direction before it
        /// touches the shape, and the surface normal there; false when it misses or starts inside.</summary>
        internal abstract bool Cast(Vector2 origin, Vector2 direction, float radius, out float distance, out Vector2 normal);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 offset = point - center;
            // The radius is used as set, with no transform scale, in this stub, unlike Unity,
            // whose circle grows with its object's scale.
            return offset.magnitude <= radius ? point : center + offset.normalized * radius;
        }

        internal override bool Cast(Vector2 origin, Vector2 direction, float castRadius, out float distance, out Vector2 normal)
        {
            float reach = radius + castRadius;
            Vector2 offset = origin - center;
            float along = Vector2.Dot(offset, direction);
            float discriminant = along * along - (offset.sqrMagnitude - reach * reach);
            distance = -along - Mathf.Sqrt(Mathf.Max(discriminant, 0));
            normal = (offset + direction * distance) / reach;
            return discriminant >= 0 && distance >= 0;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 half = size / 2;
            // The box stays axis-aligned and unscaled whatever the transform's rotation and scale,
            // unlike Unity, whose box turns and scales with its object.
            return new Vector2(Mathf.Clamp(point.x, center.x - half.x, center.x + half.x),
                               Mathf.Clamp(point.y, center.y - half.y, center.y + half.y));
        }

        /// <summary>Slabs of the box grown by the cast radius on each side.</summary>
        internal override bool Cast(Vector2 origin, Vector2 direction, float castRadius, out float distance, out Vector2 normal)
        {
            Vector2 half = size / 2 + Vector2.one * castRadius;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            normal = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float start = axis == 0 ? origin.x - center.x : origin.y - center.y;
                float step = axis == 0 ? direction.x : direction.y;
                float extent = axis == 0 ? half.x : half.y;
                if (step == 0)
                {
                    far = Math.Abs(start) < extent ? far : float.NegativeInfinity;
                    continue;
                }
                float enter = (-Math.Sign(step) * extent - start) / step;
                float exit = (Math.Sign(step) * extent - start) / step;
                if (enter > near)
                {
                    near = enter;
                    normal = axis == 0 ? new Vector2(-Math.Sign(step), 0) : new Vector2(0, -Math.Sign(step));
                }
                far = Math.Min(far, exit);
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public class SphereCollider : Behaviour
    {
        public float radius = 0.5f;

        internal bool Holds(Vector2 point)
        {
            return enabled && gameObject.activeInHierarchy && (point - (Vector2)transform.position).magnitude <= radius;
        }
    }

    public class CharacterController : Component
    {
        public void Move(Vector3 motion)
        {
            // Moves by the whole motion with no collision or sliding in this stub, unlike Unity,
            // whose controller stops against colliders.
            transform.position += motion;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public bool isKinematic;

        /// <summary>A force on a body of mass 1 for one frame; a kinematic body takes none.</summary>
        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                velocity += force * Engine.FrameTime;
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public Vector2 centroid;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static readonly HashSet<Tuple<int, int>> ignoredLayers = new HashSet<Tuple<int, int>>();
        private static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add(Tuple.Create(Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return CircleCast(origin, 0, direction, distance, layerMask);
        }

        /// <summary>The nearest collider on the mask that the moving circle touches within distance;
        /// triggers count, colliders holding the origin do not.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            // A collider that holds the origin is never hit here, unlike Unity, which by default
            // reports such a collider at distance zero.
            RaycastHit2D hit = new RaycastHit2D();
            direction = direction.normalized;
            foreach (Collider2D collider in Colliders())
            {
                float travelled;
                Vector2 normal;
                if ((layerMask & (1 << collider.gameObject.layer)) != 0
                    && collider.Cast(origin, direction, radius, out travelled, out normal) && travelled <= distance)
                {
                    distance = travelled;
                    hit.collider = collider;
                    hit.normal = normal;
                    hit.centroid = origin + direction * travelled;
                    hit.point = hit.centroid - normal * radius;
                }
            }
            return hit;
        }

        /// <summary>Moves the bodies, then finds the touching pairs: with a trigger they get
        /// OnTriggerEnter2D then OnTriggerStay2D; else, where one has a non-kinematic body whose
        /// velocity is reflected off the other, OnCollisionEnter2D then OnCollisionStay2D.</summary>
        internal static void Simulate()
        {
            List<Collider2D> colliders = Colliders();
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                if (body != null && gameObject.activeInHierarchy)
                {
                    gameObject.transform.position += (Vector3)(body.velocity * Engine.FrameTime);
                }
            }
            HashSet<Tuple<Collider2D, Collider2D>> nowTouching = new HashSet<Tuple<Collider2D, Collider2D>>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Vector2 normal;
                    int low = Math.Min(a.gameObject.layer, b.gameObject.layer);
                    int high = Math.Max(a.gameObject.layer, b.gameObject.layer);
                    // Triggers meet here with no Rigidbody2D on either object, unlike Unity, which
                    // sends trigger messages only when one of the two has a body.
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ignoredLayers.Contains(Tuple.Create(low, high)) || !Touch(a, b, out normal)
                        || (!trigger && !Bounce(a, normal) & !Bounce(b, -normal)))
                    {
                        continue;
                    }
                    Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
                    nowTouching.Add(pair);
                    string message = (trigger ? "OnTrigger" : "OnCollision") + (touching.Contains(pair) ? "Stay2D" : "Enter2D");
                    messages.Add(() => Tell(a.gameObject, message, trigger, b));
                    messages.Add(() => Tell(b.gameObject, message, trigger, a));
                }
            }
            // Pairs that stop touching are dropped with no message in this stub, unlike Unity,
            // which sends OnTriggerExit2D or OnCollisionExit2D.
            touching = nowTouching;
            messages.ForEach(message => message());
        }

        private static void Tell(GameObject gameObject, string message, bool trigger, Collider2D other)
        {
            Collision2D collision = new Collision2D();
            collision.collider = other;
            gameObject.SendMessage(message, trigger ? (object)other : collision);
        }

        /// <summary>Reflects a non-kinematic body's velocity off a surface whose normal points toward
        /// it; false when the collider has no such body.</summary>
        private static bool Bounce(Collider2D collider, Vector2 normal)
        {
            Rigidbody2D body = collider.GetComponent<Rigidbody2D>();
            if (body == null || body.isKinematic)
            {
                return false;
            }
            if (Vector2.Dot(body.velocity, normal) < 0)
            {
                body.velocity = Vector3.Reflect(body.velocity, normal);
            }
            return true;
        }

        /// <summary>Whether two shapes overlap, with the normal pointing from b toward a.</summary>
        private static bool Touch(Collider2D a, Collider2D b, out Vector2 normal)
        {
            CircleCollider2D circle = a as CircleCollider2D;
            if (circle == null && b is CircleCollider2D)
            {
                bool touches = Touch(b, a, out normal);
                normal = -normal;
                return touches;
            }
            Vector2 offset = a.center - b.center;
            if (circle == null)
            {
                Vector2 reach = (((BoxCollider2D)a).size + ((BoxCollider2D)b).size) / 2;
                normal = offset.normalized;
                return Math.Abs(offset.x) < reach.x && Math.Abs(offset.y) < reach.y;
            }
            Vector2 closest = b.ClosestPoint(a.center);
            Vector2 gap = a.center - closest;
            normal = gap == Vector2.zero ? offset.normalized : gap.normalized;
            return gap.magnitude < circle.radius;
        }

        private static List<Collider2D> Colliders()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject gameObject in Engine.objects)
            {
                // Only the first Collider2D of each object counts here, unlike Unity, where every
                // collider on an object takes part.
                Collider2D collider = gameObject.GetComponent<Collider2D>();
                if (collider != null && collider.Counts)
                {
                    colliders.Add(collider);
                }
            }
            return colliders;
        }
    }
}
