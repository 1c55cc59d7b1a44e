// Stand-in for Unity's physics, input, camera, rendering and sound components (UnityEngine), not
// Unity itself. Bodies move by their velocity; colliders are axis-aligned boxes that send
// OnCollisionEnter / OnTriggerEnter when they start to overlap; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode switch
            {
                ForceMode.Force => force * Time.deltaTime / mass,
                ForceMode.Acceleration => force * Time.deltaTime,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box around the object's position plus center, of the given size; rotation and scale are not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Simulate()
        {
            foreach (var body in Engine.Live<Rigidbody>())
                if (!body.isKinematic)
                {
                    Vector3 v = body.velocity;
                    if (body.constraints == RigidbodyConstraints.FreezePositionY) v.y = 0;
                    body.transform.position += v * Time.deltaTime;
                }
            var boxes = Engine.Live<BoxCollider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                        if (b.enabled) Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        if (b.enabled) Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        /// <summary>The nearest enabled box on a layer in layerMask that the ray enters; a box holding the origin is passed over.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default;
            foreach (var box in Engine.Live<BoxCollider>())
            {
                if (!box.enabled || ((1 << box.gameObject.layer) & layerMask) == 0) continue;
                float near = 0, far = float.PositiveInfinity;
                Vector3 min = box.min, max = box.max;
                for (int k = 0; k < 3; k++)
                {
                    float o = k == 0 ? ray.origin.x : k == 1 ? ray.origin.y : ray.origin.z;
                    float d = k == 0 ? ray.direction.x : k == 1 ? ray.direction.y : ray.direction.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                bool inside = ray.origin.x >= min.x && ray.origin.x <= max.x && ray.origin.y >= min.y && ray.origin.y <= max.y && ray.origin.z >= min.z && ray.origin.z <= max.z;
                if (inside || near > far || near > maxDistance || hit.collider != null && near >= hit.distance) continue;
                hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = box };
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>Looks straight down: screen (x, y) is world (x, z).</summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, 1000, pos.y), Vector3.down);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, wasHeld;

        /// <summary>The host sets the pointer and the left button between frames.</summary>
        public static void SetMouse(Vector3 position, bool buttonHeld)
        {
            mousePosition = position;
            held = buttonHeld;
        }
        internal static void EndFrame() => wasHeld = held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        public Material material { get => shared ??= new Material(); set => shared = value; }
        internal override void Cloned() => shared = shared == null ? null : new Material { name = shared.name, color = shared.color };
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }
}
