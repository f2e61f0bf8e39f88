// Stand-in for the Unity engine's physics, kept plain: every collider is an axis-aligned box from
// its transform; rays give the nearest box hit; rigidbodies and character controllers move axis
// by axis and stop at solid boxes; overlaps with a trigger send the trigger messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(LocalSize, Abs(transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero), transform.rotation));
                return new Bounds(transform.TransformPoint(center), s);
            }
        }

        // The world scale along each axis, whatever the rotation.
        static Vector3 Abs(Vector3 diagonal, Quaternion rotation)
        {
            Vector3 local = Quaternion.Inverse(rotation) * diagonal;
            return new Vector3(Mathf.Abs(local.x), Mathf.Abs(local.y), Mathf.Abs(local.z));
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; }
                return null;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal bool Live { get { return enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Gives a cube of side twice the radius, so contacts, rays and overlaps treat the sphere
        /// as that box, unlike Unity, which tests the true sphere.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }

        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            List<Collider> hits = new List<Collider>();
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 step = Vector3.zero;
                step[axis] = motion[axis];
                if (step == Vector3.zero) continue;
                Collider blocker = Physics.Blocker(this, step);
                // A blocked axis step is dropped whole, so the controller stops short of the
                // blocker instead of moving up to its surface as in Unity, and it neither slides
                // along slopes nor steps up.
                if (blocker == null) transform.position += step;
                else
                {
                    hits.Add(blocker);
                    flags |= axis == 1 ? (motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
                }
            }
            // The hit carries only the collider, while Unity also fills in the point, normal and
            // move direction.
            foreach (Collider c in hits) Scene.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c });
            return flags;
        }
    }

    [System.Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Engine.FrameTime; break;
                case ForceMode.Acceleration: velocity += force * Engine.FrameTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static List<Collider> All()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Scene.Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
            return list;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] || b.min[i] >= a.max[i]) return false;
            return true;
        }

        static bool SameBody(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody;
            return a.transform.root == b.transform.root && (ra == b.attachedRigidbody || a.gameObject == b.gameObject);
        }

        // The first solid collider that a move of the mover's solid colliders by step runs into.
        internal static Collider Blocker(Collider mover, Vector3 step)
        {
            Bounds from = mover.bounds, to = from;
            to.center += step;
            foreach (Collider c in All())
            {
                if (c.isTrigger || c == mover || SameBody(c, mover)) continue;
                Bounds b = c.bounds;
                if (Overlap(to, b) && !Overlap(from, b)) return c;
            }
            return null;
        }

        internal static void Step()
        {
            foreach (GameObject go in Scene.Live())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (!body || body.isKinematic || !go.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * Engine.FrameTime;
                Collider solid = null;
                // Only the first solid collider of the body is tested when it moves, while Unity
                // tests every collider of a compound body.
                foreach (Collider c in go.GetComponentsInChildren<Collider>()) if (!c.isTrigger && c.enabled && c.attachedRigidbody == body) { solid = c; break; }
                Vector3 motion = body.velocity * Engine.FrameTime;
                for (int axis = 0; axis < 3; axis++)
                {
                    Vector3 step = Vector3.zero;
                    step[axis] = motion[axis];
                    if (step == Vector3.zero) continue;
                    Collider blocker = solid ? Blocker(solid, step) : null;
                    if (blocker == null) { go.transform.position += step; continue; }
                    Vector3 v = body.velocity;
                    v[axis] = 0;
                    // A fixed 0.8 damping of horizontal speed, applied when the vertical step is
                    // blocked, stands in for friction here, whereas Unity takes friction from the
                    // physic materials.
                    if (axis == 1) { v.x *= 0.8f; v.z *= 0.8f; }
                    body.velocity = v;
                    var pair = new KeyValuePair<Collider, Collider>(solid, blocker);
                    if (!touching.Contains(pair))
                    {
                        // Only the enter message is sent: unlike Unity, this stub never sends
                        // OnCollisionStay or OnCollisionExit.
                        Scene.Send(go, "OnCollisionEnter", new Collision { collider = blocker });
                        Scene.Send(blocker.gameObject, "OnCollisionEnter", new Collision { collider = solid });
                    }
                    next.Add(pair);
                }
            }
            touching = next;
            next = new HashSet<KeyValuePair<Collider, Collider>>();
            Triggers();
        }

        static HashSet<KeyValuePair<Collider, Collider>> next = new HashSet<KeyValuePair<Collider, Collider>>();
        static HashSet<KeyValuePair<Collider, Collider>> inside = new HashSet<KeyValuePair<Collider, Collider>>();

        static void Triggers()
        {
            List<Collider> all = All();
            List<Bounds> bounds = new List<Bounds>();
            foreach (Collider c in all) bounds.Add(c.bounds);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!(a.attachedRigidbody || b.attachedRigidbody || a is CharacterController || b is CharacterController)) continue;
                    if (SameBody(a, b) || !Overlap(bounds[i], bounds[j])) continue;
                    now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (var p in now)
            {
                string message = inside.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                if (p.Key.Live && p.Value.Live) Scene.Send(p.Key.gameObject, message, p.Value);
                if (p.Key.Live && p.Value.Live) Scene.Send(p.Value.gameObject, message, p.Key);
            }
            foreach (var p in inside)
            {
                if (now.Contains(p) || !p.Key || !p.Value) continue;
                Scene.Send(p.Key.gameObject, "OnTriggerExit", p.Value);
                Scene.Send(p.Value.gameObject, "OnTriggerExit", p.Key);
            }
            inside = now;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float d;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance || d >= best) continue;
                best = d;
                hitInfo.collider = c;
                hitInfo.point = ray.GetPoint(d);
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            if (d == Vector3.zero) { hitInfo = new RaycastHit(); return false; }
            return Raycast(new Ray(start, d), out hitInfo, d.magnitude, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in All())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
            return list.ToArray();
        }
    }
}
