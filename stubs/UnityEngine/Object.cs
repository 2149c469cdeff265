// Stand-in for the game engine (the engine itself can't be had here): objects, components and
// transforms, with only the members that src/ and its host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public string name { get; set; }

    // A destroyed object equals null, as in the engine.
    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();

    // The object leaves the scene at the end of the frame.
    public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // Only a GameObject can be cloned here: a component throws on this cast, while Unity
        // clones its object and returns the copied component.
        GameObject source = (GameObject)original;
        GameObject go = source.Clone(position - source.transform.position);
        go.transform.parent = null;
        go.transform.rotation = rotation;
        return go;
    }

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform { get; private set; }
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        // As the engine's serializer does, null public arrays and events start empty.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType == typeof(Events.UnityEvent)))
                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : new Events.UnityEvent());
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Sends no OnEnable or OnDisable, which Unity does.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    // Copies this object with its components and children into the scene, moved by offset.
    internal GameObject Clone(Vector3 offset)
    {
        GameObject go = (GameObject)MemberwiseClone();
        go.components = components.Select(c => c.CloneTo(go)).ToList();
        go.transform = go.GetComponent<Transform>();
        go.transform.position += offset;
        go.transform.children = new();
        Engine.objects.Add(go);
        foreach (Transform child in transform.children)
            child.gameObject.Clone(offset).transform.parent = go.transform;
        return go;
    }
}

public class Component : Object
{
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    internal Component CloneTo(GameObject go)
    {
        Component c = (Component)MemberwiseClone();
        c.gameObject = go;
        c.awoken = c.started = false;
        return c;
    }
}

public class Behaviour : Component { }

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    Transform parentTransform;
    internal List<Transform> children = new();

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

    // Sets the hierarchy for active state and children; a child does not move with its parent.
    public Transform parent
    {
        get => parentTransform;
        set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
    }

    public void Translate(Vector3 translation) => position += rotation * translation;
    public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
}
