// A plain stand-in for the Unity engine: only the members that src/ calls and example/ drives.
// No renderer, no speaker: example/ plays Unity's part around it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component component in original.components)
            copy.components.Add(component.CopyTo(copy));
        return copy;
    }

    /// <summary>
    /// This removes the object at once, while Unity destroys it only after the current frame's
    /// updates.
    /// </summary>
    public static void Destroy(Object obj) => GameObject.scene.Remove(obj as GameObject);
}

public class GameObject : Object
{
    // The objects of the loaded scene; a GameObject taken out of it is an asset, such as a prefab.
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    public readonly Transform transform;
    public string tag = "Untagged";
    public bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        scene.Add(this);
    }

    public void SetActive(bool value) => active = value;

    public T GetComponent<T>() where T : Component => (T)components.Find(component => component is T);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => scene.Find(gameObject => gameObject.active && gameObject.name == name);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;

    // Turns in place about the world's up axis, as src/ does: its point is the object's own position.
    public void RotateAround(Vector3 point, Vector3 axis, float angle) => rotation.eulerAngles += axis * angle;
}

public class MonoBehaviour : Component
{
    // The coroutines that wait, each with the game time it goes on at.
    internal static readonly List<(IEnumerator routine, float due)> waiting = new();

    /// <summary>
    /// Anything yielded other than a WaitForSeconds is due at once, so a routine started in Update
    /// steps again in the same frame; Unity resumes it on the next frame.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Step(routine);

    static void Step(IEnumerator routine)
    {
        try
        {
            if (routine.MoveNext())
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
        catch (Exception e)
        {
            Log(e);
        }
    }

    internal static void RunDue()
    {
        foreach (var wait in waiting.FindAll(wait => wait.due <= Time.time))
        {
            waiting.Remove(wait);
            Step(wait.routine);
        }
    }

    // As in Unity, a script's exception is printed and the game goes on.
    internal static void Log(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}");
}

public record WaitForSeconds(float seconds);

public static class Time
{
    // Fixed frames, 16 a second, so that every wait of src/ ends on a frame.
    public static float deltaTime => 0.0625f;
    public static float time { get; internal set; }
}

public static class Random
{
    static readonly System.Random generator = new();

    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

// Holds the Euler angles in degrees.
public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion identity => default;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color green => new Color(0, 1, 0);
    public static Color white => new Color(1, 1, 1);
}

public enum KeyCode
{
    Escape
}

// The example presses a key or a mouse button for one frame, and points the mouse at what is clicked.
public static class Input
{
    internal static KeyCode? keyDown;
    internal static int? buttonDown;
    public static Vector3 mousePosition { get; internal set; }

    public static bool GetKeyDown(KeyCode key) => keyDown == key;
    public static bool GetMouseButtonDown(int button) => buttonDown == button;
}

public class Camera : Component
{
    public static Camera main => GameObject.scene.Find(gameObject => gameObject.active && gameObject.tag == "MainCamera")?.GetComponent<Camera>();

    // With no screen, the point the mouse is at is a point of the world.
    public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, position - transform.position);
}

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit
{
    public Collider collider;
}

public class Collider : Component
{
}

public static class Physics
{
    // Every collider is a ball of this radius about its object's position.
    const float radius = 0.25f;

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        float nearest = maxDistance;
        Vector3 direction = ray.direction * (1 / ray.direction.magnitude);
        foreach (GameObject gameObject in GameObject.scene)
        {
            Collider collider = gameObject.GetComponent<Collider>();
            Vector3 toCentre = gameObject.transform.position - ray.origin;
            float along = Vector3.Dot(toCentre, direction);
            if (gameObject.active && collider != null && along >= 0 && along < nearest && (toCentre - direction * along).magnitude <= radius)
            {
                nearest = along;
                hitInfo.collider = collider;
            }
        }
        return hitInfo.collider != null;
    }
}

// No speaker: it prints which sound plays.
public class AudioSource : Component
{
    public void Play() => Console.WriteLine($"(sound: {gameObject.name})");
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}
