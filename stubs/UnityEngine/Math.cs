// Stand-in for Unity 4 UnityEngine: Math
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0f; }
        public static Vector3 zero { get { return default(Vector3); } }
        public static Vector3 one { get { return default(Vector3); } }
        public static Vector3 up { get { return default(Vector3); } }
        public static Vector3 down { get { return default(Vector3); } }
        public static Vector3 left { get { return default(Vector3); } }
        public static Vector3 right { get { return default(Vector3); } }
        public static Vector3 forward { get { return default(Vector3); } }
        public static Vector3 back { get { return default(Vector3); } }
        public float magnitude { get { return 0f; } }
        public Vector3 normalized { get { return default(Vector3); } }
        public void Normalize() { }
        public static float Distance(Vector3 a, Vector3 b) { return 0f; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return default(Vector3); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return default(Vector3); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return default(Vector3); }
        public static Vector3 operator *(Vector3 a, float d) { return default(Vector3); }
        public static Vector3 operator *(float d, Vector3 a) { return default(Vector3); }
        public static bool operator ==(Vector3 lhs, Vector3 rhs) { return false; } // not referenced; C# requires it as the pair of !=
        public static bool operator !=(Vector3 lhs, Vector3 rhs) { return false; }
    }
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return default(Vector2); } }
        public static Vector2 up { get { return default(Vector2); } }
        public static Vector2 right { get { return default(Vector2); } }
        public float magnitude { get { return 0f; } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return default(Vector2); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return default(Vector2); }
        public static Vector2 operator -(Vector2 a) { return default(Vector2); }
        public static implicit operator Vector2(Vector3 v) { return default(Vector2); }
        public static implicit operator Vector3(Vector2 v) { return default(Vector3); }
        public static bool operator ==(Vector2 lhs, Vector2 rhs) { return false; } // not referenced; C# requires it as the pair of !=
        public static bool operator !=(Vector2 lhs, Vector2 rhs) { return false; }
        public static Vector2 operator *(Vector2 a, float d) { return default(Vector2); }
        public static Vector2 operator /(Vector2 a, float d) { return default(Vector2); }
    }
    public struct Quaternion
    {
        public static Quaternion identity { get { return default(Quaternion); } }
        public Vector3 eulerAngles { get { return default(Vector3); } }
        public static Quaternion Euler(Vector3 euler) { return default(Quaternion); }
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return default(Quaternion); }
    }
    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return default(Color); } }
        public static Color black { get { return default(Color); } }
        public static Color gray { get { return default(Color); } }
        public static Color Lerp(Color a, Color b, float t) { return default(Color); }
        public static Color operator *(Color a, float b) { return default(Color); }
    }
    public static class Mathf
    {
        public const float PI = 3.14159274f;
        public const float Infinity = float.PositiveInfinity;
        public static float Abs(float f) { return 0f; }
        public static float Clamp(float value, float min, float max) { return 0f; }
        public static int Clamp(int value, int min, int max) { return 0; }
        public static float Lerp(float a, float b, float t) { return 0f; }
        public static float Max(float a, float b) { return 0f; }
        public static int Max(int a, int b) { return 0; }
        public static float Min(float a, float b) { return 0f; }
        public static int Min(int a, int b) { return 0; }
        public static float PingPong(float t, float length) { return 0f; }
        public static float Sin(float f) { return 0f; }
    }
    public static class Random
    {
        public static float Range(float min, float max) { return 0f; }
        public static int Range(int min, int max) { return 0; }
    }
}
