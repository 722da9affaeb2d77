// Stand-in for the Unity engine: the frames that run the scripts, their messages, coroutines, keys,
// trigger events, levels and GUI labels. Host holds the calls that only the program hosting the game makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

// The calls that only a host makes: give a level, load it, run frames, press keys, read the screen.
public static class Host {
    public static void AddLevel(string name, Action build) { Engine.levels[name] = build; }
    public static void Load(string name) { Engine.Load(name); }
    public static void Frame() { Engine.Frame(); }
    public static void KeyDown(string key) { Engine.keyEvents.Add(Tuple.Create(key, true)); }
    public static void KeyUp(string key) { Engine.keyEvents.Add(Tuple.Create(key, false)); }
    public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(o => !o.destroyed); } }
    public static IEnumerable<string> Labels { get { return Engine.labels; } }
}

internal static class Engine {
    internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static List<GameObject> destroying = new List<GameObject>();
    internal static List<Tuple<string, bool>> keyEvents = new List<Tuple<string, bool>>();
    internal static HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
    internal static List<string> labels = new List<string>();
    internal static string levelToLoad;
    internal static int frame;
    static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();
    static Dictionary<string, Type> types = new Dictionary<string, Type>();
    static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    // Every object goes, then the level's scene is built anew.
    internal static void Load(string name) {
        objects.Clear();
        behaviours.Clear();
        coroutines.Clear();
        destroying.Clear();
        touching.Clear();
        keyEvents.Clear();
        levelToLoad = null;
        levels[name]();
    }

    internal static void Frame() {
        frame++;
        Time.time += Time.deltaTime;
        TakeKeys();
        for (int i = 0; i < behaviours.Count; i++) {
            MonoBehaviour b = behaviours[i];
            if (!b.started && Awake(b)) {
                b.started = true;
                Send(b, "Start");
            }
        }
        Triggers();
        foreach (MonoBehaviour b in behaviours.ToArray()) {
            if (b.started && Awake(b)) Send(b, "Update");
        }
        foreach (Coroutine c in coroutines.ToArray()) {
            if (!c.done && !c.owner.gameObject.destroyed && c.Due()) c.done = !c.Step();
        }
        coroutines.RemoveAll(c => c.done);
        labels.Clear();
        foreach (MonoBehaviour b in behaviours.ToArray()) {
            if (b.started && Awake(b)) Send(b, "OnGUI");
        }
        foreach (GameObject o in destroying) Destroy(o);
        destroying.Clear();
        objects.RemoveAll(o => o.destroyed);
        behaviours.RemoveAll(b => b.gameObject.destroyed);
        coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
        if (levelToLoad != null) Load(levelToLoad);
    }

    // A key goes down or up in the frame after the host says so; a second event for the same key waits a frame.
    static void TakeKeys() {
        keysDown.Clear();
        keysUp.Clear();
        while (keyEvents.Count > 0 && !keysDown.Contains(keyEvents[0].Item1) && !keysUp.Contains(keyEvents[0].Item1)) {
            (keyEvents[0].Item2 ? keysDown : keysUp).Add(keyEvents[0].Item1);
            keyEvents.RemoveAt(0);
        }
    }

    static bool Awake(Behaviour b) {
        return b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
    }

    static void Destroy(GameObject o) {
        o.destroyed = true;
        if (o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
        foreach (Transform child in o.transform.children.ToArray()) Destroy(child.gameObject);
    }

    // Pairs of enabled boxes on active objects, one at least a trigger and one at least with a Rigidbody,
    // get OnTriggerEnter when their world bounds begin to overlap.
    static void Triggers() {
        List<BoxCollider> boxes = new List<BoxCollider>();
        foreach (GameObject o in objects) {
            if (!o.destroyed && o.activeInHierarchy) boxes.AddRange(o.components.OfType<BoxCollider>().Where(b => b.enabled));
        }
        Vector3[][] bounds = boxes.Select(Bounds).ToArray();
        bool[] moving = boxes.Select(b => b.gameObject.GetComponent(typeof(Rigidbody)) != null).ToArray();
        HashSet<Tuple<BoxCollider, BoxCollider>> now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
        for (int i = 0; i < boxes.Count; i++) {
            for (int j = 0; moving[i] && j < boxes.Count; j++) {
                if ((moving[j] && j <= i) || !(boxes[i].isTrigger || boxes[j].isTrigger) || !Overlap(bounds[i], bounds[j])) continue;
                Tuple<BoxCollider, BoxCollider> pair = Tuple.Create(boxes[i], boxes[j]);
                now.Add(pair);
                if (touching.Contains(pair)) continue;
                SendAll(boxes[i].gameObject, "OnTriggerEnter", boxes[j]);
                SendAll(boxes[j].gameObject, "OnTriggerEnter", boxes[i]);
            }
        }
        touching = now;
    }

    // The least and the greatest corner of the box carried through its object's position, rotation and scale.
    static Vector3[] Bounds(BoxCollider box) {
        Vector3 position = box.transform.position, scale = box.transform.lossyScale;
        Quaternion rotation = box.transform.rotation;
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
        for (int corner = 0; corner < 8; corner++) {
            Vector3 local = box.center + Transform.Multiply(new Vector3((corner & 1) - 0.5f, (corner >> 1 & 1) - 0.5f, (corner >> 2) - 0.5f), box.size);
            Vector3 p = position + rotation * Transform.Multiply(local, scale);
            min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
            max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
        }
        return new[] { min, max };
    }

    static bool Overlap(Vector3[] a, Vector3[] b) {
        return a[0].x < b[1].x && b[0].x < a[1].x && a[0].y < b[1].y && b[0].y < a[1].y && a[0].z < b[1].z && b[0].z < a[1].z;
    }

    static void SendAll(GameObject o, string message, Collider other) {
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) {
            if (Awake(b)) Send(b, message, other);
        }
    }

    // Message methods are found by name whatever their visibility, the most derived first.
    // What a script throws is written to standard error, and the frame goes on.
    static void Send(MonoBehaviour b, string message, Collider other = null) {
        (Type, string) key = (b.GetType(), message);
        if (!messages.ContainsKey(key)) {
            Type[] parameters = other == null ? Type.EmptyTypes : new[] { typeof(Collider) };
            MethodInfo found = null;
            for (Type t = b.GetType(); found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            }
            messages[key] = found;
        }
        try {
            if (messages[key] != null) messages[key].Invoke(b, other == null ? null : new object[] { other });
        } catch (TargetInvocationException e) {
            Console.Error.WriteLine(e.InnerException);
        }
    }

    // A class of that name among the game's and the stand-in's components.
    internal static Type FindType(string name) {
        if (!types.ContainsKey(name)) {
            types[name] = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
        return types[name];
    }
}

internal class Coroutine {
    internal MonoBehaviour owner;
    internal bool done;
    IEnumerator routine;
    int wakeFrame;
    float wakeTime;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
        this.owner = owner;
        this.routine = routine;
    }

    internal bool Due() {
        return Engine.frame >= wakeFrame && Time.time >= wakeTime;
    }

    // Runs to the next yield: null waits a frame, WaitForSeconds that much time. False when it has ended.
    internal bool Step() {
        try {
            if (!routine.MoveNext()) return false;
        } catch (Exception e) {
            Console.Error.WriteLine(e);
            return false;
        }
        wakeFrame = Engine.frame + 1;
        WaitForSeconds wait = routine.Current as WaitForSeconds;
        wakeTime = wait == null ? 0 : Time.time + wait.seconds;
        return true;
    }
}

public class WaitForSeconds {
    internal float seconds;

    public WaitForSeconds(float seconds) {
        this.seconds = seconds;
    }
}

public static class Time {
    public static float deltaTime { get { return 1f / 60; } }
    public static float time { get; internal set; }
}

// True only in the frame in which the key went down or up.
public static class Input {
    public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(name); }
    public static bool GetKeyUp(string name) { return Engine.keysUp.Contains(name); }
}

public static class Application {
    // The level loads at the end of the frame.
    public static void LoadLevel(string name) {
        Engine.levelToLoad = name;
    }
}

public static class GUI {
    public static void Label(Rect position, string text) {
        Engine.labels.Add(text);
    }
}

public static class Screen {
    public static int width { get { return 800; } }
    public static int height { get { return 600; } }
}

// The editor draws gizmos; this stand-in has no editor, so they are only held.
public static class Gizmos {
    public static Color color;

    public static void DrawWireCube(Vector3 center, Vector3 size) {
    }
}

}
