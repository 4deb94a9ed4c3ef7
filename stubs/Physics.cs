// Stand-in for the Unity engine (UnityEngine): box colliders that report enter events once per
// overlap, rigidbodies that only store velocity, and collisions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component {
    bool on = true;
    public bool isTrigger { get; set; }

    public bool enabled {
        get => on;
        set { on = value; if (!on) Forget(); }
    }

    // A disabled or hidden collider leaves its overlaps, so it may enter them again.
    internal void Forget() => BoxCollider.touching.RemoveWhere(p => p.Item1 == this || p.Item2 == this);
}

public class BoxCollider : Collider {
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;

    // Pairs that overlapped at the last check.
    internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new();

    // Axis-aligned world boxes; rotation is ignored.
    internal static void Step() {
        var boxes = Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<BoxCollider>().Where(b => b.enabled).ToList();
        var now = boxes.SelectMany((a, i) => boxes.Skip(i + 1).Where(b => (object)a.gameObject != b.gameObject && a.Overlaps(b)).Select(b => (a, b))).ToList();
        var entered = now.Where(p => !touching.Contains(p)).ToList();
        touching.Clear();
        touching.UnionWith(now);
        foreach (var (a, b) in entered) {
            if (a.isTrigger || b.isTrigger) {
                Tell(a, "OnTriggerEnter", b);
                Tell(b, "OnTriggerEnter", a);
            } else {
                Tell(a, "OnCollisionEnter", new Collision(b));
                Tell(b, "OnCollisionEnter", new Collision(a));
            }
        }
    }

    static void Tell(Collider self, string message, object arg) => self.gameObject.comps.ToList().ForEach(c => Host.Send(c, message, arg));

    bool Overlaps(BoxCollider o) {
        Vector3 s = transform.lossyScale, os = o.transform.lossyScale;
        var d = transform.position + Vector3.Scale(center, s) - o.transform.position - Vector3.Scale(o.center, os);
        var h = (Vector3.Scale(size, s) + Vector3.Scale(o.size, os)) * 0.5f;
        return Mathf.Abs(d.x) < Mathf.Abs(h.x) && Mathf.Abs(d.y) < Mathf.Abs(h.y) && Mathf.Abs(d.z) < Mathf.Abs(h.z);
    }
}

public class Collision {
    internal Collision(Collider other) { collider = other; }
    public Collider collider { get; }
    public GameObject gameObject => collider.gameObject;
}

public class Rigidbody : Component {
    public RigidbodyConstraints constraints { get; set; }
    public Vector3 velocity { get; set; }

    // An impulse away from the position lowered by upwardsModifier, fading out to radius (0: no
    // fade). Only velocity changes: constraints are not applied and nothing moves.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
        float upwardsModifier, ForceMode mode) {
        var at = transform.position;
        var force = explosionForce;
        if (explosionRadius > 0) {
            var distance = (at - explosionPosition).magnitude;
            if (distance > explosionRadius) return;
            force *= 1 - distance / explosionRadius;
        }
        velocity += (at - explosionPosition + new Vector3(0, upwardsModifier, 0)).normalized * force;
    }
}

[System.Flags]
public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }

public enum ForceMode { Impulse = 1 }
