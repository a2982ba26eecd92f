// A plain stand-in for the Unity engine, which can't run here: only what the scripts, example and tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
public class Object
{
    internal bool destroyed;
    public string name;

    // A destroyed object equals null, as in Unity.
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T FindObjectOfType<T>() => Engine.Objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    // References to the original's components point at the copies.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy starts active even when the original is not; in Unity a copy of an inactive
        // object stays inactive.
        var copy = new GameObject { name = original.name + "(Clone)", tag = original.tag };
        copy.components.Clear();
        copy.components.AddRange(original.components.Select(c => (Component)c.MemberwiseClone()));
        foreach (Component c in copy.components)
        {
            c.gameObject = copy;
            foreach (FieldInfo f in c.GetType().GetFields(Engine.All))
            {
                int i = original.components.IndexOf(f.GetValue(c) as Component);
                if (i >= 0) f.SetValue(c, copy.components[i]);
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SendMessage("Awake");
        return copy;
    }

    public static void Destroy(GameObject g)
    {
        // Destroys at once; Unity's Destroy waits until after the current frame's Update.
        g.SendMessage("OnDestroy");
        Engine.Objects.Remove(g);
        g.destroyed = true;
        g.components.ForEach(c => c.destroyed = true);
    }

    public static void DontDestroyOnLoad(Object o) { }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;

    public GameObject()
    {
        Engine.Objects.Add(this);
        AddComponent<Transform>();
    }

    public Transform transform => GetComponent<Transform>();
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component
    {
        T c = Activator.CreateInstance<T>();
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    /// <summary>
    /// A component without the method is skipped silently; Unity's default logs an error when no
    /// receiver is found.
    /// </summary>
    public void SendMessage(string methodName, object value = null) =>
        components.ForEach(c => c.GetType().GetMethod(methodName, Engine.All)?.Invoke(c, value == null ? null : new[] { value }));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// Each coroutine steps once per frame whatever it yields; Unity waits on yield instructions
    /// such as WaitForSeconds.
    /// </summary>
    public void StartCoroutine(string methodName) =>
        Engine.Coroutines.Add((IEnumerator)GetType().GetMethod(methodName, Engine.All).Invoke(this, null));
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class SpriteRenderer : Component { public Sprite sprite; }
public class TextMesh : Component { public string text; }
public class Collider : Component { }
public class CircleCollider2D : Collider2D { }

public class Collider2D : Component
{
    public float radius = 1f;
    public bool OverlapPoint(Vector2 point) => (transform.position - new Vector3(point.x, point.y, transform.position.z)).sqrMagnitude <= radius * radius;
}

public class AudioSource : Component
{
    public AudioClip clip;
    /// <summary>
    /// Stores the clip; Unity's PlayOneShot leaves clip unchanged.
    /// </summary>
    public void PlayOneShot(AudioClip audioClip) => clip = audioClip;
}

public class Sprite : Object { }
public class Texture2D : Object { }
public class AudioClip : Object { }

public class Camera
{
    public static readonly Camera main = new Camera();
    /// <summary>
    /// Returns the point unchanged; Unity maps screen pixels to world space.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool leftButtonDown, leftButtonUp;
    /// <summary>
    /// Ignores the button and stays true while the flag is set; Unity's is true only in the press
    /// frame.
    /// </summary>
    public static bool GetMouseButtonDown(int leftButton) => leftButtonDown;
    public static bool GetMouseButtonUp(int leftButton) => leftButtonUp;
}

public enum CursorMode { Auto }

public static class Cursor
{
    public static Texture2D texture;
    public static void SetCursor(Texture2D cursor, Vector2 hotspot, CursorMode mode) => texture = cursor;
}

public static class Time { public static float deltaTime; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => default;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    private N.Vector3 V => new N.Vector3(x, y, z);
    private static Vector3 Of(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    public static Vector3 one => new Vector3(1, 1, 1);
    public float sqrMagnitude => V.LengthSquared();
    public static Vector3 operator -(Vector3 a, Vector3 b) => Of(a.V - b.V);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Of(N.Vector3.Lerp(a.V, b.V, Math.Clamp(t, 0, 1)));

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        N.Vector3 way = target.V - current.V;
        return way.Length() <= maxDistanceDelta ? target : Of(current.V + way * (maxDistanceDelta / way.Length()));
    }

    public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
}

public struct Quaternion
{
    private N.Quaternion q;
    private Quaternion(N.Quaternion q) { this.q = q; }

    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
    private const float Degree = MathF.PI / 180;
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree));
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
    public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.q, b.q) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
}

public class SerializeField : Attribute { }
public class Header : Attribute { public Header(string header) { } }
public class CreateAssetMenu : Attribute { public string fileName, menuName; }

// The engine's part: the scene, its loading, its frames and its end.
public static class Engine
{
    internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static readonly List<GameObject> Objects = new List<GameObject>();
    internal static readonly List<IEnumerator> Coroutines = new List<IEnumerator>();

    public static void Load() => Send("Awake");
    private static void Send(string message) => Objects.Where(g => g.activeSelf).ToList().ForEach(g => g.SendMessage(message));

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Send("Update");
        Coroutines.ToList().ForEach(routine => { if (!routine.MoveNext()) Coroutines.Remove(routine); });
    }

    public static void EndScene()
    {
        while (Objects.Count > 0) Object.Destroy(Objects[Objects.Count - 1]);
        Coroutines.Clear();
    }
}
}

namespace UnityEngine.Events
{
public class UnityEvent
{
    private Action calls;
    public void AddListener(Action call) => calls += call;
    public void Invoke() => calls?.Invoke();
}
}
