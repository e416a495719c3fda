// Stand-in for UnityEngine's physics types: colliders as boxes around their objects; Raycast hits the nearest one on the ray; a trigger whose box meets another's gets the trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        // half the size of the box this collider fills around its centre, before the object's scale
        internal virtual Vector3 Extents { get { return new Vector3(0.5f, 0.5f, 0.5f); } }
        public Vector3 center = Vector3.zero;
        // the box in world space
        public Bounds bounds { get { Physics.Box(this, out Vector3 min, out Vector3 max); return new Bounds((min + max) * 0.5f, max - min); } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents { get { return size * 0.5f; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Extents { get { return new Vector3(radius, Math.Max(radius, height / 2), radius); } }
    }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        // the project's layer names are not here: each new name takes the next free user layer (8 to 31)
        static readonly System.Collections.Generic.List<string> layers = new System.Collections.Generic.List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            // An unknown name is added here, unlike Unity, which gives -1 for it.
            if (!layers.Contains(layerName) && layers.Count < 32) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Box(c, out Vector3 min, out Vector3 max);
                float d = Slab(ray, min, max);
                if (d <= distance && d < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            return Raycast(ray, out RaycastHit hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // one physics step's trigger messages: OnTriggerEnter when the boxes of a trigger and another collider
        // come to meet, OnTriggerStay each step they meet, OnTriggerExit when they part; each side gets the other
        internal static void Step()
        {
            var all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Meet(all[i], all[j]))
                        now.Add((all[i], all[j]));
            foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching) if (!now.Contains(pair) && pair.Item1 && pair.Item2) Tell(pair, "OnTriggerExit");
            touching = now;
        }
        static void Tell((Collider, Collider) pair, string message)
        {
            if (pair.Item1.gameObject.activeInHierarchy) Host.Send(pair.Item1.gameObject, message, pair.Item2);
            if (pair.Item2.gameObject.activeInHierarchy) Host.Send(pair.Item2.gameObject, message, pair.Item1);
        }
        static bool Meet(Collider a, Collider b)
        {
            Box(a, out Vector3 aMin, out Vector3 aMax);
            Box(b, out Vector3 bMin, out Vector3 bMax);
            for (int i = 0; i < 3; i++) if (aMax[i] < bMin[i] || bMax[i] < aMin[i]) return false;
            return true;
        }
        internal static void Box(Collider c, out Vector3 min, out Vector3 max)
        {
            // The box is axis-aligned and ignores rotation, and spheres and capsules are boxes
            // too, unlike Unity's true shapes.
            Vector3 s = c.transform.lossyScale, e = c.Extents, mid = c.transform.TransformPoint(c.center);
            Vector3 half = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z));
            min = mid - half; max = mid + half;
        }

        // distance along the ray to the box (min, max), or infinity when it misses
        static float Slab(Ray ray, Vector3 min, Vector3 max)
        {
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) return float.PositiveInfinity; continue; }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray starting inside a box hits it at distance 0, unlike Unity, which ignores
            // colliders the ray starts in.
            return near <= far ? near : float.PositiveInfinity;
        }
    }
}
