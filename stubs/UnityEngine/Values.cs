// Stand-in for UnityEngine's value types and static helpers (vectors, colours, Mathf, Random,
// Time, Debug, Application, Input, attributes): only the members the game's scripts call. Not Unity.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero here, whereas Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp(t, 0, 1);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    /// <summary>System.Random, seeded from GAME_SEED when it is set.</summary>
    public static class Random
    {
        static System.Random generator = NewGenerator();

        internal static System.Random NewGenerator()
        {
            string seed = Environment.GetEnvironmentVariable("GAME_SEED");
            return int.TryParse(seed, out int value) ? new System.Random(value) : new System.Random();
        }

        internal static void Reseed() { generator = NewGenerator(); }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble is below 1, so maxInclusive itself is never returned, although Unity's
            // float Range can return it.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return EngineHost.FrameTime; } }
        /// <summary>
        /// Unity smooths this value over recent frames; here, it is the same frame time as
        /// deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return EngineHost.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Out.WriteLine(message);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

    /// <summary>Both data paths are the data folder named by GAME_DATA (default ./save).</summary>
    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.DataFolder; } }
        public static string dataPath { get { return EngineHost.DataFolder; } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Fixed at LinuxPlayer in this stub, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
    }

    /// <summary>No pointer: a tap from the start presses and releases button 0 for one frame.</summary>
    public static class Input
    {
        internal static bool tapped;
        internal static float scrolled;

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrolled : 0; }
        public static bool GetMouseButtonDown(int button) { return tapped && button == 0; }
        public static bool GetMouseButtonUp(int button) { return tapped && button == 0; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
