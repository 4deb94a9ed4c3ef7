// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, the Host frame
// loop with its messages and coroutines, prefab copies, scenes, resources, PlayerPrefs and the
// small statics (Time, Random, Debug, Application, Screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

#pragma warning disable 660, 661
public class Object {
    internal bool dead;
    public virtual string name { get; set; }

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) {
        bool an = a is null || a.dead, bn = b is null || b.dead;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    public static Object Instantiate(Object original) {
        if (original is Component c) return Copier.Tree(c.gameObject)[c];
        if (original is GameObject g) return Copier.Tree(g)[g];
        return original.CloneAsset();
    }
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    internal virtual Object CloneAsset() => (Object)MemberwiseClone();

    public static void Destroy(Object obj) {
        if (obj != null && !Host.doomed.Contains(obj)) Host.doomed.Add(obj);
    }

    /// <summary>
    /// Marks the root of the target's hierarchy as kept; Unity acts only on root objects and warns
    /// otherwise.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) {
        var go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null) go.transform.root.gameObject.kept = true;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

public sealed class GameObject : Object {
    internal readonly List<Component> comps = new();
    internal bool self = true, prefab, kept;
    public Transform transform { get; }

    public GameObject(string name) : this(name, new Type[0]) { }
    public GameObject(string name, params Type[] components)
        : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform()) {
        foreach (var t in components) {
            if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
    }

    internal GameObject(string name, Transform t) {
        this.name = name;
        transform = t;
        t.gameObject = this;
        comps.Add(t);
        Host.objects.Add(this);
    }

    public bool activeSelf => self;
    // A prefab asset and everything under it is never active.
    public bool activeInHierarchy => !dead && self && (transform.p is null ? !prefab : transform.p.gameObject.activeInHierarchy);

    public void SetActive(bool value) {
        if (self == value) return;
        self = value;
        Host.Sync(transform);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType) {
        var c = (Component)Activator.CreateInstance(componentType, true);
        c.gameObject = this;
        comps.Add(c);
        Host.Wake(c);
        return c;
    }

    public T GetComponent<T>() => comps.Where(c => !c.dead).OfType<T>().FirstOrDefault();

    // Skips inactive objects, as Unity's does by default.
    public T[] GetComponentsInChildren<T>() {
        if (!self) return new T[0];
        return comps.Where(c => !c.dead).OfType<T>().Concat(transform.kids.SelectMany(k => k.gameObject.GetComponentsInChildren<T>())).ToArray();
    }
}

public class Component : Object {
    internal bool awoken;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    // Called on a copy once its fields are copied from src.
    internal virtual void CopyFrom(Component src) { }
}

public class Behaviour : Component {
    internal bool on = true;
    [NonSerialized] internal bool live, started; // live: OnEnable sent, no OnDisable since
    public bool enabled { get => on; set { on = value; Host.Wake(this); } }
    public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);
}

public class Transform : Component {
    [NonSerialized] internal Transform p;
    [NonSerialized] internal List<Transform> kids = new();
    Vector3 lp, ls = Vector3.one;
    Quaternion lr = Quaternion.identity;

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value.x, value.y, value.z); }
    public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
    public Vector3 position {
        get => p is null ? lp : p.position + p.rotation * Vector3.Scale(p.lossyScale, lp);
        set => lp = p is null ? value : Div(p.rotation.Inverse * (value - p.position), p.lossyScale);
    }
    public Quaternion rotation {
        get => p is null ? lr : p.rotation * lr;
        set => lr = p is null ? value : p.rotation.Inverse * value;
    }
    public Transform parent => p;
    public Transform root => p is null ? this : p.root;

    public void SetParent(Transform parent) => SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays) {
        Vector3 pos = position, scale = lossyScale;
        var rot = rotation;
        p?.kids.Remove(this);
        p = parent;
        p?.kids.Add(this);
        if (worldPositionStays) {
            position = pos;
            rotation = rot;
            ls = p is null ? scale : Div(scale, p.lossyScale);
        }
        Host.Sync(this);
    }

    public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    public void Rotate(float xAngle, float yAngle, float zAngle) => lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle);

    static float Div(float a, float b) => b == 0 ? 0 : a / b;
    static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
}

public class RectTransform : Transform {
    /// <summary>
    /// Read and written as localPosition here, with no anchors; in Unity it is measured from the
    /// anchor reference point.
    /// </summary>
    public Vector2 anchoredPosition {
        get => localPosition;
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
    /// <summary>
    /// offsetMin and offsetMax only hold their values here, while in Unity setting them moves and
    /// resizes the rectangle.
    /// </summary>
    public Vector2 offsetMin { get; set; }
    public Vector2 offsetMax { get; set; }
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal float until;
    internal int frame = -1; // frame of the last yield
    internal bool done;
}

// Done from the frame after it was made.
public class AsyncOperation : YieldInstruction {
    internal int frame = Host.frames;
    public bool isDone => Host.frames > frame;
}

public class ResourceRequest : AsyncOperation {
    internal Object found;
    /// <summary>
    /// Gives null until the frame after the request, while Unity's asset, read early, finishes the
    /// load at once and returns it.
    /// </summary>
    public Object asset => isDone ? found : null;
}

// Drives the stand-in; the console start and the tests call it.
public static class Host {
    public const float FrameTime = 0.02f;
    internal static int frames;
    internal static bool inFrame;
    internal static string pendingScene;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Object> doomed = new();
    internal static readonly Dictionary<string, Object> resources = new();
    static readonly Dictionary<string, Action> scenes = new();
    static readonly List<Coroutine> routines = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    internal const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Sends only Start and Update to behaviours; no FixedUpdate or LateUpdate is ever called,
    /// unlike in Unity.
    /// </summary>
    public static void Frame() {
        inFrame = true;
        try {
            frames++;
            // As in Unity, every pending Start runs before the frame's Updates.
            var all = objects.SelectMany(g => g.comps).OfType<MonoBehaviour>().Where(b => b.live).ToList();
            foreach (var b in all) {
                if (!b.live || b.started) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in all) {
                if (b.live && b.started) Send(b, "Update");
            }
            foreach (var r in routines.ToArray()) {
                if (r.owner.dead || !r.owner.gameObject.activeInHierarchy) r.done = true;
                Step(r);
            }
            routines.RemoveAll(r => r.done);
            LeanTween.Update();
            BoxCollider.Step();
            while (doomed.Count > 0) {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list) Kill(o, true);
            }
            var scene = pendingScene;
            pendingScene = null;
            if (scene != null) LoadScene(scene);
        } finally {
            inFrame = false;
        }
    }

    public static void Run(float seconds) {
        for (int i = 0, n = (int)Math.Round((double)seconds / FrameTime); i < n; i++) Frame();
    }

    public static void AddScene(string name, Action build) => scenes[name] = build;
    public static void AddResource(string path, Object asset) => resources[path] = asset;
    // The root gets a RectTransform, so a prefab serves for UI too.
    public static GameObject Prefab(string name) => new GameObject(name, typeof(RectTransform)) { prefab = true };

    // Destroys everything at once, without messages.
    public static void Reset() {
        foreach (var g in objects.ToArray()) Kill(g, false);
        doomed.Clear();
        routines.Clear();
        scenes.Clear();
        resources.Clear();
        BoxCollider.touching.Clear();
        LeanTween.Clear();
        pendingScene = null;
        frames = 0;
        PlayerPrefs.DeleteAll();
    }

    internal static void LoadScene(string name) {
        foreach (var g in objects.ToArray()) {
            if (!g.dead && g.transform.p is null && !g.prefab && !g.kept) Kill(g, true);
        }
        if (scenes.TryGetValue(name, out var build)) build();
    }

    internal static void Kill(Object o, bool messages) {
        if (o.dead) return;
        if (o is GameObject g) {
            foreach (var k in g.transform.kids.ToArray()) Kill(k.gameObject, messages);
            foreach (var c in g.comps.ToArray()) Kill(c, messages);
            g.transform.p?.kids.Remove(g.transform);
            objects.Remove(g);
        } else if (o is Component c) {
            if (c is Behaviour b && b.live) {
                b.live = false;
                if (messages) Send(b, "OnDisable");
            }
            if (messages && c.awoken) Send(c, "OnDestroy");
            if (c is not Transform) c.gameObject.comps.Remove(c);
        }
        o.dead = true;
    }

    // Brings one component up to date: Awake once active, then OnEnable / OnDisable.
    internal static void Wake(Component c) {
        var go = c.gameObject;
        if (c.dead) return;
        if (!c.awoken && go.activeInHierarchy) {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (c is Collider col && !go.activeInHierarchy) col.Forget();
        if (c is not Behaviour b || b.live == (b.on && c.awoken && go.activeInHierarchy)) return;
        b.live = !b.live;
        if (!go.activeInHierarchy) routines.ForEach(r => r.done |= (object)r.owner == b);
        Send(b, b.live ? "OnEnable" : "OnDisable");
    }

    internal static void Sync(Transform t) {
        foreach (var c in t.gameObject.comps.ToArray()) Wake(c);
        foreach (var k in t.kids.ToArray()) Sync(k);
    }

    // Calls a message method on a MonoBehaviour: private ones too, the most derived declaration.
    internal static object Send(Component c, string name, object arg = null) {
        if (c is not MonoBehaviour) return null;
        var type = c.GetType();
        if (!methods.TryGetValue((type, name), out var m)) {
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
            }
            methods[(type, name)] = m;
        }
        return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
    }

    // The first step runs at once; later ones after Update, once a frame at most.
    internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e) {
        if (!owner.gameObject.activeInHierarchy) return null; // Unity logs an error
        var r = new Coroutine { owner = owner, routine = e };
        Step(r);
        if (!r.done) routines.Add(r);
        return r;
    }

    /// <summary>
    /// A yielded Coroutine is waited on for one frame only here, while Unity waits until that
    /// coroutine finishes.
    /// </summary>
    static void Step(Coroutine r) {
        if (r.done || (r.wait is WaitForSeconds ? Time.time < r.until - 1e-4f
            : r.wait is AsyncOperation op ? !op.isDone
            : r.frame >= frames)) return;
        if (!r.routine.MoveNext()) {
            r.done = true;
            return;
        }
        r.wait = r.routine.Current;
        r.frame = frames;
        if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
    }
}

// Instantiate's hierarchy copy; the map takes each original object to its copy.
static class Copier {
    internal static Dictionary<Object, Object> Tree(GameObject src) {
        var map = new Dictionary<Object, Object>();
        var root = Build(src, map);
        foreach (var (s, d) in map) {
            if (s is Component c) {
                CopyFields(c, d, map);
                ((Component)d).CopyFrom(c);
            }
        }
        Host.Sync(root.transform);
        return map;
    }

    static GameObject Build(GameObject s, Dictionary<Object, Object> map) {
        var t = (Transform)Activator.CreateInstance(s.transform.GetType(), true);
        var d = new GameObject(s.name, t) { self = s.self };
        map[s] = d;
        map[s.transform] = t;
        foreach (var c in s.comps.Where(c => c is not Transform && !c.dead)) {
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            n.gameObject = d;
            d.comps.Add(n);
            map[c] = n;
        }
        foreach (var k in s.transform.kids) {
            var kt = Build(k.gameObject, map).transform;
            kt.p = t;
            t.kids.Add(kt);
        }
        return d;
    }

    // Game scripts: public and [SerializeField] fields; the stand-in's classes: all but
    // [NonSerialized] ones.
    static void CopyFields(Component s, Object d, Dictionary<Object, Object> map) {
        for (var t = s.GetType(); t != typeof(Component); t = t.BaseType) {
            bool own = t.Assembly == typeof(Host).Assembly;
            foreach (var f in t.GetFields(Host.Declared)) {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (!own && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (Value(f.GetValue(s), map, out var v)) f.SetValue(d, v);
            }
        }
    }

    // False for values Unity would not serialize (the copy keeps its own).
    static bool Value(object v, Dictionary<Object, Object> map, out object r) {
        r = v;
        var t = v?.GetType();
        if (v == null || v is string || t.IsValueType) return true;
        if (v is Object o) {
            r = map.TryGetValue(o, out var c) ? c : o;
        } else if (v is Events.UnityEvent e) {
            r = e.Copy(map);
        } else if (v is Array a) {
            var n = (Array)a.Clone();
            for (int i = 0; i < n.Length; i++) {
                if (Value(a.GetValue(i), map, out var x)) n.SetValue(x, i);
            }
            r = n;
        } else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
            var l = (IList)Activator.CreateInstance(t);
            foreach (var x in (IList)v) l.Add(Value(x, map, out var y) ? y : x);
            r = l;
        } else {
            return false;
        }
        return true;
    }
}

public static class Resources {
    public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) ? o : null;
    public static T Load<T>(string path) where T : Object => Load(path) as T;
    public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { found = Load<T>(path) };
}

// Ints kept in persistentDataPath/PlayerPrefs.txt, a key=value a line.
public static class PlayerPrefs {
    static Dictionary<string, int> values;
    static string file;

    static Dictionary<string, int> Values {
        get {
            var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (values != null && file == path) return values;
            file = path;
            var lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            return values = lines.Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1]));
        }
    }

    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
    /// <summary>
    /// Every SetInt and DeleteAll writes the file at once, while Unity writes on Save or on quit.
    /// </summary>
    public static void SetInt(string key, int value) { Values[key] = value; Save(); }
    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static void DeleteAll() { Values.Clear(); Save(); }

    public static void Save() {
        var lines = Values.Select(kv => kv.Key + "=" + kv.Value);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, lines);
    }
}

public static class Time {
    /// <summary>
    /// Advances a fixed 0.02 s per Host.Frame, so 50 frames give 1.00, while Unity uses real frame
    /// lengths.
    /// </summary>
    public static float time => Host.frames * Host.FrameTime;
    public static float deltaTime => Host.FrameTime;
}

public static class Random {
    static System.Random rng = new System.Random();
    public static void InitState(int seed) => rng = new System.Random(seed);
    // 0..1, both ends included, as Unity's.
    public static float value => rng.Next((1 << 24) + 1) / (float)(1 << 24);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application {
    /// <summary>
    /// Settable here, while Unity's is read-only.
    /// </summary>
    public static string persistentDataPath { get; set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CarRunner");

    // Nothing is drawn: the screenshot is an empty placeholder file.
    public static void CaptureScreenshot(string filename) {
        Directory.CreateDirectory(persistentDataPath);
        File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
    }
}

public static class Screen {
    /// <summary>
    /// Fixed at 1080 by 1920 whatever the display, while Unity reports the real window size.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
}
