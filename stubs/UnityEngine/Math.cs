// Stand-in for Unity's engine (Vector2/3, Quaternion, Color, Mathf, Random, Time, Debug), written for this project.
using System;

namespace UnityEngine;
public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero => new(0, 0);
	public static Vector2 one => new(1, 1);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
	public static bool operator ==(Vector2 a, Vector2 b) => (Vector3)a == (Vector3)b;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
	public override bool Equals(object o) => o is Vector2 v && this == v;
	public override int GetHashCode() => x.GetHashCode();
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new(0, 0, 0);
	public static Vector3 one => new(1, 1, 1);
	public float sqrMagnitude => Dot(this, this);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
	public static Vector3 operator *(float f, Vector3 a) => a * f;
	public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public override bool Equals(object o) => o is Vector3 v && this == v;
	public override int GetHashCode() => x.GetHashCode();
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new(0, 0, 0, 1);
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var u = new Vector3(q.x, q.y, q.z);
		var t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
	public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new(1, 1, 1);
	public static Color black => new(0, 0, 0);
	public static Color red => new(1, 0, 0);
	public static Color green => new(0, 1, 0);
	/// <summary>
	/// Compares exactly here, while Unity treats colours within a small tolerance as equal.
	/// </summary>
	public static bool operator ==(Color x, Color y) => (x.r, x.g, x.b, x.a) == (y.r, y.g, y.b, y.a);
	public static bool operator !=(Color x, Color y) => !(x == y);
	public override bool Equals(object o) => o is Color c && this == c;
	public override int GetHashCode() => r.GetHashCode();
}

public static class Mathf {
	public const float PI = MathF.PI;
	public static float Abs(float f) => MathF.Abs(f);
	public static float Min(float a, float b) => MathF.Min(a, b);
	public static float Max(float a, float b) => MathF.Max(a, b);
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static float Floor(float f) => MathF.Floor(f);
	public static int FloorToInt(float f) => (int)MathF.Floor(f);
	public static int RoundToInt(float f) => (int)MathF.Round(f);
	public static float Sin(float f) => MathF.Sin(f);
}

public static class Random {
	static System.Random r = new();
	public static void InitState(int seed) => r = new System.Random(seed);
	public static float value => (float)r.NextDouble();
	/// <summary>
	/// Never returns max here, because value stays below 1, while Unity's float Range can return
	/// max.
	/// </summary>
	public static float Range(float min, float max) => min + value * (max - min);
	public static int Range(int min, int max) => max > min ? r.Next(min, max) : min;
}

/// <summary>
/// There is no timeScale here: time advances only by the step handed to Host.Step.
/// </summary>
public static class Time {
	public static float deltaTime { get; internal set; }
	public static int frameCount { get; internal set; }
	public static float time => (float)Host.now;
	public static float timeSinceLevelLoad => (float)(Host.now - Host.levelStart);
}

/// <summary>
/// Writes to standard output with a Warning or Error prefix. Unity's Console also keeps a stack
/// trace and accepts a context object, and neither exists here.
/// </summary>
public static class Debug {
	public static void Log(object message) => Console.Out.WriteLine(message);
	public static void LogWarning(object message) => Log("Warning: " + message);
	public static void LogError(object message) => Log("Error: " + message);
}
