// Stand-in for the Unity engine's value types, physics 2D, input, animation, sound, cursor and
// preferences: only what the game's scripts call, with no drawing or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3();
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Vector2
{
    public float x, y;
    public static Vector2 zero => new Vector2();
    public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Quaternion
{
}

public static class Mathf
{
    public static int Min(int a, int b) => Math.Min(a, b);
    public static float Clamp01(float t) => Math.Clamp(t, 0, 1);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
}

public static class Random
{
    static readonly System.Random generator = new System.Random();
    public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
}

public static class Time
{
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

public static class Input
{
    public static Vector3 mousePosition => Engine.pointer;
    public static bool GetMouseButton(int button) => Engine.pressed;
    public static bool GetMouseButtonDown(int button) => Engine.pressed && !Engine.wasPressed;
    public static bool GetMouseButtonUp(int button) => !Engine.pressed && Engine.wasPressed;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> values = new Dictionary<string, int>();
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void SetInt(string key, int value) => values[key] = value;
    public static int GetInt(string key) => values.GetValueOrDefault(key);
    public static void DeleteAll() => values.Clear();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

/// <summary>A blank placeholder for the art.</summary>
public class Texture2D : Object
{
}

public enum CursorMode
{
    Auto
}

/// <summary>Records the cursor asked for.</summary>
public static class Cursor
{
    public static Texture2D current;
    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
}

/// <summary>Maps screen to world x, y one to one.</summary>
public class Camera : Component
{
    public static Camera main => Object.FindObjectOfType<Camera>();
    public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z);
    public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
}

public class Canvas : Component
{
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
}

public class CircleCollider2D : Component
{
    public bool enabled = true;
    public float radius = 0.5f;
}

public class Collision2D
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

/// <summary>Records the triggers asked for.</summary>
public class Animator : Component
{
    public List<string> triggers = new List<string>();
    public void SetTrigger(string name) => triggers.Add(name);
}

/// <summary>Counts the times it was played.</summary>
public class AudioSource : Component
{
    public int plays;
    public void Play() => plays++;
}

/// <summary>Runs for length seconds of frame time, sending each event's method to its GameObject as it passes.</summary>
public class Animation : Component
{
    public float length;
    public List<(float time, string method)> events = new List<(float, string)>();
    public bool isPlaying;
    internal float time;

    public void Play()
    {
        isPlaying = true;
        time = 0;
    }

    public void Stop() => isPlaying = false;
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForEndOfFrame
{
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

[AttributeUsage(AttributeTargets.Class)]
public class RequireComponent : Attribute
{
    public RequireComponent(Type type)
    {
    }
}
