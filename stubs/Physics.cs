// Stand-in for the Unity engine's physics: box colliders, rigidbodies that hold a velocity, one
// physics step a frame that sends the trigger messages, raycasts, and the layers of
// ProjectSettings/TagManager.asset. Nothing moves on its own: no gravity, forces or collision
// response. A box collider is an axis-aligned box from its transform's position and lossy scale;
// rotation is not applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// A collider other than a BoxCollider has no size in this stub, only its transform's
        /// position, whereas Unity uses the collider's real shape. Because Overlap compares
        /// strictly, two such points never touch.
        /// </summary>
        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var scale = transform.lossyScale;
            var middle = transform.position + Vector3.Scale(center, scale);
            var half = Vector3.Scale(size, scale) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            return (middle - half, middle + half);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public static class Physics
    {
        internal static readonly Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        static Collider[] Colliders() =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();

        /// <summary>
        /// OnTriggerEnter on the first step that two colliders overlap, OnTriggerStay on each step
        /// after and OnTriggerExit when they part, to both, where one is a trigger and one has a
        /// Rigidbody on itself or a parent.
        /// </summary>
        internal static void Step()
        {
            var colliders = Colliders();
            var bodies = colliders.Select(c => HasBody(c.transform)).ToArray();
            var bounds = colliders.Select(c => c.Bounds()).ToArray();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            var messages = new List<(Collider, Collider, string)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !(bodies[i] || bodies[j]) || !Overlap(bounds[i], bounds[j]))
                        continue;
                    var key = (a.id, b.id);
                    now[key] = (a, b);
                    messages.Add((a, b, touching.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter"));
                }
            }
            foreach (var pair in touching)
            {
                if (!now.ContainsKey(pair.Key) && colliders.Contains(pair.Value.Item1) && colliders.Contains(pair.Value.Item2))
                    messages.Add((pair.Value.Item1, pair.Value.Item2, "OnTriggerExit"));
            }
            touching.Clear();
            foreach (var pair in now)
                touching.Add(pair.Key, pair.Value);
            foreach (var (a, b, message) in messages)
            {
                Tell(a, b, message);
                Tell(b, a, message);
            }
        }

        static bool HasBody(Transform t) => t != null && (t.GetComponent<Rigidbody>() != null || HasBody(t.parent));

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        // Trigger messages reach disabled behaviours too, as in Unity.
        static void Tell(Collider to, Collider other, string message)
        {
            if (to.destroyed || !to.gameObject.live || !to.gameObject.activeInHierarchy)
                return;
            foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(behaviour, message, other);
        }

        /// <summary>
        /// The nearest active collider on the layers of the mask that the ray enters; one that it
        /// starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            // With the default mask of -1, this stub hits colliders on every layer, Ignore Raycast
            // included. Unity's default, Physics.DefaultRaycastLayers, leaves that layer out.
            foreach (var collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var (min, max) = collider.Bounds();
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int k = 0; k < 3; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
                    float d = k == 0 ? direction.x : k == 1 ? direction.y : direction.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z;
                    float hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o <= lo || o >= hi)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = k;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (axis < 0 || enter <= 0 || enter > exit || enter > nearest)
                    continue;
                nearest = enter;
                float sign = -Math.Sign(axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z);
                hitInfo = new RaycastHit
                {
                    point = origin + direction * enter,
                    normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0),
                    collider = collider,
                };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// This overload passes no mask, so it also tests every layer. Unity's Ray overload skips
        /// the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
    }

    public struct LayerMask
    {
        static string[] layers;

        // The layers of ProjectSettings/TagManager.asset, by index.
        static string[] Layers() => layers ??= File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
            .SkipWhile(line => line.Trim() != "layers:").Skip(1).TakeWhile(line => line.TrimStart().StartsWith("-"))
            .Select(line => line.Trim().TrimStart('-').Trim()).ToArray();

        public static int NameToLayer(string layerName) => Array.IndexOf(Layers(), layerName);

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }
}
