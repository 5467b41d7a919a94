// Stand-in for the Unity engine: box colliders, rays, layers, rigidbodies and a flat NavMesh.
using System;
using System.Linq;

namespace UnityEngine;

// An axis-aligned box, its center and size about its object's position.
public class Collider : Component {
    public Vector3 center;
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;

    internal Vector3 Corner(float sign, float grow) => transform.position + center + (size / 2 + new Vector3(grow, grow, grow)) * sign;

    internal bool Overlaps(Collider other) {
        Vector3 a = Corner(-1, 0), b = Corner(1, 0), c = other.Corner(-1, 0), d = other.Corner(1, 0);
        return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
    }

    // How far the ray goes to enter the box grown by grow; infinity where it misses or starts in or on it.
    internal float Enter(Ray ray, float grow) {
        Vector3 lo = Corner(-1, grow), hi = Corner(1, grow);
        float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
        foreach (var (o, d, l, h) in new[] { (ray.origin.x, ray.direction.x, lo.x, hi.x), (ray.origin.y, ray.direction.y, lo.y, hi.y), (ray.origin.z, ray.direction.z, lo.z, hi.z) }) {
            if (d == 0 && (o < l || o > h))
                return float.PositiveInfinity;
            if (d != 0) {
                enter = Math.Max(enter, Math.Min((l - o) / d, (h - o) / d));
                exit = Math.Min(exit, Math.Max((l - o) / d, (h - o) / d));
            }
        }
        return enter > 0 && enter <= exit ? enter : float.PositiveInfinity;
    }
}

public struct RaycastHit {
    public Vector3 point;
    public Transform transform;
}

public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
        Cast(ray, 0, out hit, maxDistance, layerMask);

    public static bool SphereCast(Ray ray, float radius, out RaycastHit hit) => Cast(ray, radius, out hit, float.PositiveInfinity, -1);

    // The nearest collider of an active object on a layer in the mask that the ray enters.
    static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask) {
        hit = new RaycastHit();
        float nearest = maxDistance;
        foreach (Collider c in Scene.Active().OfType<Collider>().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0)) {
            float t = c.Enter(ray, radius);
            if (t < nearest)
                (nearest, hit.point, hit.transform) = (t, ray.origin + ray.direction * t, c.transform);
        }
        return hit.transform != null;
    }
}

public static class LayerMask {
    // This project's layers beside the built-in ones, at their indices.
    static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Environment", "Animals" };

    public static int NameToLayer(string name) => Array.IndexOf(layers, name);

    public static int GetMask(params string[] names) => names.Sum(n => 1 << NameToLayer(n));
}

public class Rigidbody : Component {
    public bool isKinematic;

    public void MovePosition(Vector3 position) => transform.position = position;

    public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
}

public class Collision { }

// The ground is flat, at the terrain's height.
public class Terrain : Behaviour {
    public float SampleHeight(Vector3 position) => transform.position.y;
}

public struct NavMeshHit {
    public Vector3 position;
}

// The NavMesh is the ground of the scene's Terrain.
public static class NavMesh {
    public const int AllAreas = -1;

    public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
        sourcePosition.y = Object.FindObjectOfType<Terrain>().SampleHeight(sourcePosition);
        hit = new NavMeshHit { position = sourcePosition };
        return true;
    }

    public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) => SamplePosition(sourcePosition, out hit, 0, areaMask);
}

// Walks its object straight to the destination at 3.5 units a second.
public class NavMeshAgent : Behaviour {
    public Vector3 velocity;
    Vector3? target;
    bool stopped;

    public Vector3 destination {
        get => target ?? transform.position;
        set => target = value;
    }

    public void Stop() => stopped = true;

    void Update() {
        Vector3 from = transform.position, way = destination - from;
        float reach = 3.5f * Time.deltaTime;
        if (!stopped)
            transform.position = way.magnitude <= reach ? destination : from + way / way.magnitude * reach;
        velocity = (transform.position - from) / Time.deltaTime;
    }
}
