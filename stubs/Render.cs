// Stand-in for the Unity engine (UnityEngine): renderers and materials (nothing is drawn),
// cameras, and audio that prints what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Renderer : Component {
    public bool enabled { get; set; } = true;
    Material[] shared = new Material[0];
    [NonSerialized] Material[] instances;

    public Material[] sharedMaterials {
        get => shared;
        set { shared = value; instances = null; }
    }

    // As in Unity, the first read gives this renderer its own copies of the shared materials.
    public Material[] materials => instances ??= Array.ConvertAll(shared, m => m == null ? null : Instantiate(m));

    // A copy shares the materials in use, as in Unity.
    internal override void CopyFrom(Component src) {
        var r = (Renderer)src;
        if (r.instances != null) shared = (Material[])r.instances.Clone();
    }
}

public class MeshRenderer : Renderer { }

public class Material : Object {
    Dictionary<string, Vector4> vectors = new();

    public void SetVector(string name, Vector4 value) => vectors[name] = value;
    public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;

    internal override Object CloneAsset() {
        var m = (Material)base.CloneAsset();
        m.vectors = new Dictionary<string, Vector4>(vectors);
        return m;
    }
}

public class Camera : Behaviour {
    public Vector3 ScreenToViewportPoint(Vector3 position) {
        return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }
}

public class AudioClip : Object { }

public class Sprite : Object { }

public class AudioSource : Behaviour {
    public AudioClip clip { get; set; }
    public bool loop { get; set; }

    public void Play() {
        Console.WriteLine("[audio] play " + Name(clip));
    }

    public void Stop() {
        Console.WriteLine("[audio] stop " + Name(clip));
    }

    public void PlayOneShot(AudioClip clip) => Console.WriteLine("[audio] " + Name(clip));

    static string Name(AudioClip clip) => clip == null ? "(none)" : clip.name;
}
