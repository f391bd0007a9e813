// Stand-in for the Unity engine's physics, which can't be had here: every collider is a sphere at
// its transform, on its object's layer, and the queries test against those spheres.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This Collider has no enabled switch, so it cannot be turned off on its own, while Unity's
    /// queries also pass over disabled colliders.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        const int AllLayers = ~0;

        static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<Collider>());

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(position, c.transform.position) <= radius + c.radius).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Nearest(origin, direction, maxDistance, layerMask, out _);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Nearest(origin, direction, float.PositiveInfinity, AllLayers, out hitInfo);

        static bool Nearest(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            var dir = direction.normalized;
            bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                var fromCentre = origin - c.transform.position;
                float beyond = Vector3.Dot(fromCentre, fromCentre) - c.radius * c.radius;
                // A ray that starts inside a collider does not hit it.
                if (beyond <= 0)
                    continue;
                float along = Vector3.Dot(fromCentre, dir), reach = along * along - beyond;
                if (reach < 0)
                    continue;
                float distance = -along - System.MathF.Sqrt(reach);
                if (distance >= 0 && distance <= maxDistance && (!found || distance < hit.distance))
                {
                    hit = new RaycastHit { collider = c, distance = distance };
                    found = true;
                }
            }
            return found;
        }
    }
}
