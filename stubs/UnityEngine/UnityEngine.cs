// Stands in for Unity's UnityEngine, which is not available here: what the scripts call, and PlayerLoop, which runs frames for a host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // A deep copy; references inside the original's hierarchy point to the copies.
    public static GameObject Instantiate(GameObject original)
    {
        var copies = new Dictionary<Object, Object>();
        var copy = Copy(original, null, copies);
        foreach (var component in copies.Values.OfType<Component>())
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var replacement))
                        field.SetValue(component, replacement);
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name);
        copy.SetActive(original.activeSelf);
        copies[original] = copy;
        copy.components.Clear();
        foreach (var component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
            copies[component] = clone;
        }
        copy.transform.children = new List<Transform>();
        copy.transform.SetParent(parent, false);
        foreach (var child in original.transform.children)
            Copy(child.gameObject, copy.transform, copies);
        return copy;
    }

    /// <summary>
    /// Only GameObjects can be destroyed here. A component throws InvalidCastException, whereas
    /// Unity removes just that component.
    /// </summary>
    public static void Destroy(Object obj) => PlayerLoop.Destroyed.Add((GameObject)obj);

    public static T[] FindObjectsOfType<T>() where T : Object =>
        PlayerLoop.Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    // An object that is not in the scene is an asset, such as a prefab.
    public GameObject(string name, bool inScene = true)
    {
        this.name = name;
        AddComponent<Transform>();
        if (inScene) PlayerLoop.Scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// This only flips the flag, whereas Unity would also call OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        // A RectTransform replaces the Transform at index 0 with no parent, children or position,
        // whereas Unity keeps the hierarchy. Add it before SetParent.
        if (component is Transform && components.Count > 0) components[0] = component;
        else components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    bool started;

    /// <summary>
    /// Start runs on the first active frame and Update on every frame. Awake, OnEnable and
    /// LateUpdate are never called here, unlike Unity.
    /// </summary>
    internal void Tick()
    {
        if (!started)
        {
            started = true;
            Call("Start");
        }
        Call("Update");
    }

    internal void Call(string methodName) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        PlayerLoop.Invokes.Add(new PlayerLoop.Invocation(this, methodName, repeatRate) { Due = Time.time + time });
}

public static class PlayerLoop
{
    internal record Invocation(MonoBehaviour Target, string MethodName, float RepeatRate)
    {
        public float Due;
    }

    internal static readonly List<GameObject> Scene = new List<GameObject>();
    internal static readonly List<Invocation> Invokes = new List<Invocation>();
    internal static readonly List<GameObject> Destroyed = new List<GameObject>();

    // Start and Update (of objects created meanwhile too), due invokes, then the destroyed objects leave.
    public static void RunFrame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        for (int i = 0; i < Scene.Count; i++)
            if (Scene[i].activeInHierarchy)
                foreach (var behaviour in Scene[i].components.OfType<MonoBehaviour>().ToList())
                    behaviour.Tick();
        foreach (var invocation in Invokes.Where(c => c.Due <= Time.time).ToList())
        {
            if (invocation.RepeatRate > 0) invocation.Due += invocation.RepeatRate;
            else Invokes.Remove(invocation);
            invocation.Target.Call(invocation.MethodName);
        }
        Destroyed.ForEach(Remove);
        Destroyed.Clear();
    }

    static void Remove(GameObject gameObject)
    {
        Scene.Remove(gameObject);
        Invokes.RemoveAll(c => c.Target.gameObject == gameObject);
        foreach (var child in gameObject.transform.children) Remove(child.gameObject);
    }

    internal static void Clear()
    {
        Scene.Clear();
        Invokes.Clear();
        Destroyed.Clear();
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    internal List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }

    /// <summary>
    /// There is no rotation here: the world position is only the parent's position plus the scaled
    /// local position.
    /// </summary>
    public Vector3 position => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
    Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        var world = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        if (worldPositionStays && newParent != null)
        {
            var scale = newParent.lossyScale;
            localPosition = Vector3.Scale(world - newParent.position, new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z));
        }
    }

    /// <summary>
    /// This adds to localPosition, so under a scaled parent the world move is scaled too. Unity's
    /// Translate moves along local axes in world units, whatever the scale.
    /// </summary>
    public void Translate(Vector3 translation) => localPosition += translation;
}

public class RectTransform : Transform
{
    public Vector3 anchoredPosition { get => localPosition; set => localPosition = value; }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
}

public class Camera : Component
{
    /// <summary>
    /// This returns the first camera on an active object, with no MainCamera tag check as in Unity.
    /// </summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static string productName { get; set; }
    public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
}

// key=value lines in a file of the working directory.
static class KeyValueFile
{
    internal static Dictionary<string, string> Read(string path)
    {
        var values = new Dictionary<string, string>();
        if (File.Exists(path))
            foreach (var pair in File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2))
                values[pair[0].Trim()] = pair[1].Trim();
        return values;
    }

    internal static T Get<T>(Dictionary<string, string> values, string key, T defaultValue) =>
        values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
}

// Kept in PlayerPrefs.txt: read once, written on each Set.
public static class PlayerPrefs
{
    const string Path = "PlayerPrefs.txt";
    static Dictionary<string, string> values;
    static Dictionary<string, string> Values => values ??= KeyValueFile.Read(Path);

    public static int GetInt(string key, int defaultValue = 0) => KeyValueFile.Get(Values, key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0) => KeyValueFile.Get(Values, key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => KeyValueFile.Get(Values, key, defaultValue);
    public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    public static void SetString(string key, string value) => Set(key, value);

    public static void DeleteAll()
    {
        values = new Dictionary<string, string>();
        Save();
    }

    static void Set(string key, string value)
    {
        Values[key] = value;
        Save();
    }

    static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
}

// Stands for Unity's remote-settings server: RemoteSettings.txt is what it serves; without the file it does not answer.
public static class RemoteSettings
{
    const string Path = "RemoteSettings.txt";
    static Dictionary<string, string> values = new Dictionary<string, string>();

    public static event Action Updated;

    public static void ForceUpdate()
    {
        if (!File.Exists(Path)) return;
        values = KeyValueFile.Read(Path);
        Updated?.Invoke();
    }

    public static bool GetBool(string key, bool defaultValue) => KeyValueFile.Get(values, key, defaultValue);
    public static int GetInt(string key, int defaultValue) => KeyValueFile.Get(values, key, defaultValue);
    public static float GetFloat(string key, float defaultValue) => KeyValueFile.Get(values, key, defaultValue);
    public static string GetString(string key, string defaultValue) => KeyValueFile.Get(values, key, defaultValue);
}

// No sound device or renderer here: each says in one line what would sound or play.
public class AudioSource : Component
{
    public float time;
    public void Play() => Console.WriteLine($"{gameObject.name}: plays from {time} s");
    public void Stop() => Console.WriteLine($"{gameObject.name}: stops");
    public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{gameObject.name}: plays {clip.name}");
}

public class AudioClip : Object
{
}

public class Animator : Component
{
    public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name}: animation {name}");
}

public class CanvasGroup : Component
{
    public bool blocksRaycasts = true;
}
