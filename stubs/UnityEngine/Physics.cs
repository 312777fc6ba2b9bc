// Stand-in for the engine's physics: sphere, capsule and box colliders, plain rigidbodies
// (forces, impulses, gravity and drag in fixed steps, resting on static colliders), collision
// messages when colliders start, keep and stop touching, layers, rays and lines.
// No spin, no bouncing, no pushing between bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component, IEngineComponent
    {
        /// <summary>
        /// angularDrag is only stored, because nothing here turns a body, while Unity uses it to
        /// slow a body's spin.
        /// </summary>
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Velocity changes at once here, while Unity keeps added forces and applies them in
            // the next physics step. Force and Acceleration are still scaled by the fixed step, so
            // one step gives the same change.
            velocity += mode == ForceMode.Force ? force / mass * Time.fixedDeltaTime
                      : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
                      : mode == ForceMode.Impulse ? force / mass : force;
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeForce(new Vector3(x, y, z), mode);
        public Component CloneComponent() => (Component)MemberwiseClone();
    }

    public abstract class Collider : Component, IEngineComponent
    {
        public bool enabled = true;
        public Vector3 center;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r && r) return r;
                return null;
            }
        }
        internal Transform Body => attachedRigidbody ? attachedRigidbody.transform : transform;
        internal Vector3 Center => transform.TransformPoint(center);
        internal float MaxScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        /// <summary>Signed distance from a point to the surface (negative inside).</summary>
        internal abstract float Distance(Vector3 p);
        internal abstract float Bound { get; }
        /// <summary>Lowest world y and, for boxes, highest.</summary>
        internal abstract float Bottom { get; }
        internal abstract (Vector3 min, Vector3 max) Box { get; }
        internal abstract float RayEntry(Ray ray);
        public Component CloneComponent() => (Component)MemberwiseClone();
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float R => radius * MaxScale;
        internal override float Distance(Vector3 p) => (p - Center).magnitude - R;
        internal override float Bound => R;
        internal override float Bottom => Center.y - R;
        internal override (Vector3, Vector3) Box => (Center - Vector3.one * R, Center + Vector3.one * R);
        internal override float RayEntry(Ray ray)
        {
            Vector3 oc = ray.origin - Center;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - R * R, h = b * b - c;
            return h < 0 ? -1 : -b - Mathf.Sqrt(h);
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal float R { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z)); } }
        float Half => Math.Max(0, height * Math.Abs(transform.lossyScale.y) / 2 - R);
        internal Vector3 A => Center - transform.up * Half;
        internal Vector3 B => Center + transform.up * Half;
        internal override float Distance(Vector3 p) => (p - Physics.ClosestOnSegment(p, A, B)).magnitude - R;
        internal override float Bound => Half + R;
        internal override float Bottom => Math.Min(A.y, B.y) - R;
        internal override (Vector3, Vector3) Box
        {
            get
            {
                Vector3 a = A, b = B, r = Vector3.one * R;
                return (new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - r,
                        new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + r);
            }
        }
        internal override float RayEntry(Ray ray)
        {
            Vector3 pa = A, ba = B - pa, oa = ray.origin - pa, rd = ray.direction;
            float r = R, baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, rd), baoa = Vector3.Dot(ba, oa);
            float a = baba - bard * bard, b = baba * Vector3.Dot(rd, oa) - baoa * bard;
            float c = baba * oa.sqrMagnitude - baoa * baoa - r * r * baba, h = b * b - a * c;
            if (a > 1e-6f && h >= 0)
            {
                float t = (-b - Mathf.Sqrt(h)) / a, y = baoa + t * bard;
                if (y > 0 && y < baba) return t;
            }
            float best = -1;
            foreach (Vector3 end in new[] { pa, B })
            {
                Vector3 oc = ray.origin - end;
                float bb = Vector3.Dot(rd, oc), hh = bb * bb - (oc.sqrMagnitude - r * r);
                float t = hh < 0 ? -1 : -bb - Mathf.Sqrt(hh);
                if (t >= 0 && (best < 0 || t < best)) best = t;
            }
            return best;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        Vector3 Half { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2; } }
        Vector3 Local(Vector3 p) => Quaternion.Inverse(transform.rotation) * (p - Center);
        internal override float Distance(Vector3 p)
        {
            Vector3 l = Local(p), h = Half;
            Vector3 q = new Vector3(Math.Abs(l.x) - h.x, Math.Abs(l.y) - h.y, Math.Abs(l.z) - h.z);
            Vector3 outside = new Vector3(Math.Max(q.x, 0), Math.Max(q.y, 0), Math.Max(q.z, 0));
            return outside.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0);
        }
        internal override float Bound => Half.magnitude;
        internal override float Bottom => Box.min.y;
        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 h = Half, c = Center, e = Vector3.zero;
                Quaternion q = transform.rotation;
                foreach (Vector3 axis in new[] { q * new Vector3(h.x, 0, 0), q * new Vector3(0, h.y, 0), q * new Vector3(0, 0, h.z) })
                    e += new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z));
                return (c - e, c + e);
            }
        }
        internal override float RayEntry(Ray ray)
        {
            Vector3 o = Local(ray.origin), d = Quaternion.Inverse(transform.rotation) * ray.direction, h = Half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f) { if (Math.Abs(oo[i]) > hh[i]) return -1; continue; }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && far >= 0 ? near : -1;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.Body.gameObject;
        public Transform transform => collider.Body;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider ? collider.Body : null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        /// <summary>
        /// The layer names are a fixed table here, so NameToLayer knows only these entries, while
        /// Unity reads the names from the project's layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Team1", "Team2", "Field", "GroundOnly" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const float Contact = 0.01f;

        internal static void Reset() { ignored.Clear(); touching.Clear(); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        static bool Collide(Collider a, Collider b) =>
            !ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)));

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            return len < 1e-10f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        static List<Collider> Colliders() => Engine.objects.Where(o => o.InScene)
            .SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>A sphere's or capsule's axis and radius; null for a box.</summary>
        static (Vector3 a, Vector3 b, float r)? Round(Collider c) => c switch
        {
            SphereCollider s => (s.Center, s.Center, s.R),
            CapsuleCollider k => (k.A, k.B, k.R),
            _ => null,
        };

        static float Gap(Collider x, Collider y)
        {
            if ((x.Center - y.Center).magnitude > x.Bound + y.Bound + Contact) return float.PositiveInfinity;
            var rx = Round(x);
            var ry = Round(y);
            if (rx == null && ry == null)
            {
                var (amin, amax) = x.Box;
                var (bmin, bmax) = y.Box;
                float dx = Math.Max(amin.x - bmax.x, bmin.x - amax.x), dy = Math.Max(amin.y - bmax.y, bmin.y - amax.y), dz = Math.Max(amin.z - bmax.z, bmin.z - amax.z);
                return Math.Max(dx, Math.Max(dy, dz));
            }
            if (rx == null) { (x, y) = (y, x); (rx, ry) = (ry, rx); }
            var (a, b, r) = rx.Value;
            if (ry != null)
            {
                var (c, d, r2) = ry.Value;
                return SegmentGap(a, b, c, d) - r - r2;
            }
            // Distance to a convex shape is convex along the segment.
            float lo = 0, hi = 1;
            for (int i = 0; i < 30; i++)
            {
                float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (y.Distance(a + (b - a) * m1) < y.Distance(a + (b - a) * m2)) hi = m2; else lo = m1;
            }
            return y.Distance(a + (b - a) * ((lo + hi) / 2)) - r;
        }

        static float SegmentGap(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            float best = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                Vector3 p = ClosestOnSegment(i == 0 ? a : c, c, d);
                for (int k = 0; k < 4; k++)
                {
                    Vector3 q = ClosestOnSegment(p, a, b);
                    p = ClosestOnSegment(q, c, d);
                    best = Math.Min(best, (p - q).magnitude);
                }
            }
            return best;
        }

        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            List<Collider> statics = colliders.Where(c => !c.attachedRigidbody).ToList();
            foreach (Rigidbody body in Engine.objects.Where(o => o.InScene).Select(o => o.GetComponent<Rigidbody>()).Where(r => r && !r.isKinematic).ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
                body.transform.position += body.velocity * dt;
                // A body only settles on static box colliders whose footprint overlaps its own in
                // x and z and whose top is above its lowest point by more than 0 and at most 1
                // unit. Unity resolves contacts against every collider shape and between moving
                // bodies.
                foreach (Collider own in colliders.Where(c => c.attachedRigidbody == body))
                    foreach (Collider floor in statics.Where(s => s is BoxCollider && Collide(own, s)))
                    {
                        var (fmin, fmax) = floor.Box;
                        var (bmin, bmax) = own.Box;
                        float lift = fmax.y - own.Bottom;
                        if (bmax.x < fmin.x || bmin.x > fmax.x || bmax.z < fmin.z || bmin.z > fmax.z || lift <= 0 || lift > 1) continue;
                        body.transform.position += new Vector3(0, lift, 0);
                        if (body.velocity.y < 0) body.velocity.y = 0;
                    }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool moving = (ra && !ra.isKinematic) || (rb && !rb.isKinematic);
                    if (moving && ra != rb && Collide(a, b) && Gap(a, b) <= Contact) now.Add((a, b));
                }
            foreach (var pair in now) Message(pair, touching.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Message(pair, "OnCollisionExit");
            touching = now;
        }

        static void Message((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.destroyed || !self.gameObject.InScene) continue;
                foreach (MonoBehaviour script in self.Body.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (!script.destroyed) Engine.Send(script, message, new Collision { collider = other });
            }
        }

        /// <summary>
        /// The short form tests every layer with mask -1, while Unity's default mask leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, -1);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = maxDistance;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                if (c.Distance(ray.origin) <= 0) continue;
                float t = c.RayEntry(ray);
                if (t < 0 || t > best) continue;
                best = t;
                hit = new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t };
            }
            return hit.collider;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) =>
            Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, -1);
    }
}
