// Stand-in for the game engine (the engine itself can't be had here): the frame loop with its
// messages and circle contacts, and the static services that src/ and its host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<GameObject> doomed = new();
    static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new();
    static Dictionary<(Type, string), MethodInfo> messages = new();

    /// <summary>
    /// Here Awake and Start wait for the next Step, unlike Unity, which calls Awake as soon as a
    /// component is added or an object is instantiated.
    /// </summary>
    public static void Step(int frames = 1)
    {
        for (int f = 0; f < frames; f++)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.awoken && Active(b)) { b.awoken = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.awoken && !b.started && Active(b)) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs exactly once a frame here, while Unity runs it as many times as
            // fixed steps fit into the frame.
            Run("FixedUpdate");
            Physics();
            Run("Update");

            foreach (AudioSource s in objects.SelectMany(o => o.components).OfType<AudioSource>())
                s.timeLeft -= Time.deltaTime;
            doomed.ForEach(Kill);
            doomed.Clear();
            if (Application.pending is int level)
            {
                Application.pending = null;
                objects.ToList().ForEach(Kill);
                Application.loadedLevel = level;
                Application.onLoadLevel?.Invoke(level);
            }
            Input.Forget();
        }
    }

    public static void Reset()
    {
        objects.ToList().ForEach(Kill);
        doomed.Clear();
        contacts.Clear();
        Physics2D.ignored.Clear();
        Resources.assets.Clear();
        PlayerPrefs.values.Clear();
        Input.Forget();
        Input.axes.Clear();
        Input.mousePosition = new Vector3();
        Application.pending = null;
        Application.loadedLevel = 0;
        Application.onLoadLevel = null;
        Application.hasQuit = false;
    }

    static bool Active(Component c) => !c.gameObject.destroyed && c.gameObject.activeInHierarchy;

    static void Run(string message)
    {
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            if (b.started && Active(b)) Send(b, message);
    }

    static void SendAll(GameObject go, string message, object arg)
    {
        foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            if (Active(b)) Send(b, message, arg);
    }

    // Finds the message on the class or the nearest base that declares it, private ones included.
    static void Send(Component c, string message, params object[] args)
    {
        Type type = c.GetType();
        if (!messages.TryGetValue((type, message), out MethodInfo m))
        {
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            messages[(type, message)] = m;
        }
        try { m?.Invoke(c, args); }
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
    }

    static void Kill(GameObject go)
    {
        if (go.destroyed) return;
        foreach (Transform child in go.transform.children.ToList())
            Kill(child.gameObject);
        foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            if (b.awoken) Send(b, "OnDestroy");
        go.transform.parent = null;
        go.destroyed = true;
        go.components.ForEach(c => c.destroyed = true);
        objects.Remove(go);
    }

    // Moves each Rigidbody2D, then sends the messages of circles that touch, start or stop touching.
    static void Physics()
    {
        foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);

        CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>();
        HashSet<(CircleCollider2D, CircleCollider2D)> touching = new();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                CircleCollider2D a = colliders[i], b = colliders[j];
                if (a.gameObject == b.gameObject
                    || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius
                    || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                    || Physics2D.ignored.Contains((a.gameObject.layer, b.gameObject.layer)))
                    continue;
                bool first = !contacts.Contains((a, b));
                touching.Add((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    string message = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
                else if (first)
                {
                    // Overlapping solid circles get only this one OnCollisionEnter2D. Unlike in
                    // Unity, nothing pushes them apart, and no OnCollisionStay2D or
                    // OnCollisionExit2D is ever sent.
                    SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                    SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        foreach (var (a, b) in contacts)
            if (!touching.Contains((a, b)) && (a.isTrigger || b.isTrigger))
            {
                SendAll(a.gameObject, "OnTriggerExit2D", b);
                SendAll(b.gameObject, "OnTriggerExit2D", a);
            }
        contacts = touching;
    }
}

public static class Physics2D
{
    internal static HashSet<(int, int)> ignored = new();

    public static void IgnoreLayerCollision(int layer1, int layer2)
    {
        ignored.Add((layer1, layer2));
        ignored.Add((layer2, layer1));
    }
}

public static class Time
{
    // One physics step a frame.
    public static float deltaTime => 0.02f;
}

public enum KeyCode { None, Return, Escape, Space, E }

public static class Input
{
    internal static Dictionary<string, float> axes = new();
    static HashSet<KeyCode> keys = new();
    static HashSet<int> buttons = new();
    public static Vector3 mousePosition;

    /// <summary>
    /// Returns the set value as it is, unlike Unity, whose keyboard axes ease toward the pressed
    /// value.
    /// </summary>
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
    public static bool anyKeyDown => keys.Count + buttons.Count > 0;

    // Host calls: an axis holds until set again; a press is down during the next frame only.
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void PressKey(KeyCode key) => keys.Add(key);
    public static void PressMouseButton(int button) => buttons.Add(button);

    internal static void Forget()
    {
        keys.Clear();
        buttons.Clear();
    }
}

public static class Application
{
    internal static int? pending;
    public static int loadedLevel { get; internal set; }
    public static bool hasQuit { get; internal set; }
    // Set by the host to build the scene of a level once it is loaded.
    public static Action<int> onLoadLevel;

    public static void LoadLevel(int index) => pending = index;
    public static void Quit() => hasQuit = true;
}

public static class PlayerPrefs
{
    internal static Dictionary<string, int> values = new();

    public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
    public static void SetInt(string key, int value) => values[key] = value;
}

public static class Resources
{
    internal static Dictionary<string, Object> assets = new();

    public static Object Load(string path, Type systemTypeInstance) =>
        assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;

    // Host call: a GameObject given here leaves the scene with its children; it is only cloned.
    public static void Add(string path, Object asset)
    {
        assets[path] = asset;
        if (asset is GameObject go) Leave(go);
    }

    static void Leave(GameObject go)
    {
        Engine.objects.Remove(go);
        foreach (Transform child in go.transform.children)
            Leave(child.gameObject);
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : Attribute
{
    /// <summary>
    /// Ignores min and max, unlike Unity, whose attribute keeps them for the inspector.
    /// </summary>
    public RangeAttribute(float min, float max) { }
}
