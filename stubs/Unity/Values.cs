// Stand-in for the Unity engine's value types and resources (UnityEngine): plain values, a blank
// font, and a real-time wait that MelonLoader's coroutines honour.
using System;

namespace UnityEngine;

public record struct Vector2(float x, float y);

public record struct Vector3(float x, float y, float z = 0)
{
    public static Vector3 zero => new(0, 0);
    public static Vector3 one => new(1, 1, 1);
}

public record struct Quaternion(float x, float y, float z)
{
    public static Quaternion identity => new(0, 0, 0);
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color white => new(1, 1, 1);
}

public enum HorizontalWrapMode { Wrap }
public enum VerticalWrapMode { Overflow }
public enum TextAnchor { UpperLeft, UpperRight }
public enum FontStyle { Bold }
public enum KeyCode { }

public class Font : Object { }

public static class Resources
{
    public static T GetBuiltinResource<T>(string path) where T : Object, new() => new();
}

public class WaitForSecondsRealtime
{
    private readonly DateTime until;

    public WaitForSecondsRealtime(float time) { until = DateTime.UtcNow.AddSeconds(time); }

    public bool keepWaiting => DateTime.UtcNow < until;
}
