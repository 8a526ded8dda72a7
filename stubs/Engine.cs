// Stand-in for the Unity engine's core (UnityEngine): only what src/ calls and the host in example/
// needs, doing plain work in memory. No renderer; a Quaternion just holds its Euler angles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override string ToString() => $"({x:F3}, {y:F3})";
    }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:F3}, {y:F3}, {z:F3})";
    }

    public record struct Vector2Int(int x, int y);
    public record struct Vector3Int(int x, int y, int z = 0);

    /// <summary>
    /// Unity's eulerAngles always reads back within 0 to 360 degrees; this stub returns the angles
    /// as stored, so −45 stays −45.
    /// </summary>
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
    }

    public record struct Color(float r, float g, float b)
    {
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
    }

    public enum KeyCode { None, A, D, E, S, W, Space, LeftArrow, RightArrow }

    public class SerializeField : Attribute { }

    public class GameObject
    {
        readonly List<Component> components = new List<Component>();
        public int layer;
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is BoxCollider2D box)
                Physics2D.colliders.Add(box);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;

        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = new Quaternion(localRotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera.main finds the first enabled camera tagged MainCamera; here it is a plain
        /// field that stays null until the host sets it.
        /// </summary>
        public static Camera main;
        public int pixelWidth, pixelHeight;
        public float orthographicSize;

        // Orthographic: the screen's height spans twice orthographicSize world units.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - pixelWidth / 2f) * unit,
                centre.y + (position.y - pixelHeight / 2f) * unit, centre.z + position.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public static class Input
    {
        // Set by the host: the keys held down and the mouse in screen pixels.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        // The Horizontal axis, the only one called: A or the left arrow against D or the right arrow.
        public static float GetAxisRaw(string axisName) =>
            (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Sqrt(float f) => MathF.Sqrt(f);

        public static float MoveTowards(float current, float target, float maxDelta) =>
            MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;

        // Gradient noise: a pseudo-random unit gradient at each whole-numbered corner, blended with
        // a smooth fade; the sum lies within ±√½, scaled here to 0..1.
        public static float PerlinNoise(float x, float y)
        {
            int ix = (int)MathF.Floor(x), iy = (int)MathF.Floor(y);
            float fx = x - ix, fy = y - iy, u = Fade(fx);
            float bottom = Lerp(Corner(ix, iy, fx, fy), Corner(ix + 1, iy, fx - 1, fy), u);
            float top = Lerp(Corner(ix, iy + 1, fx, fy - 1), Corner(ix + 1, iy + 1, fx - 1, fy - 1), u);
            return 0.5f + Lerp(bottom, top, Fade(fy)) * 0.7071f;
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        static float Corner(int ix, int iy, float dx, float dy)
        {
            uint hash = (uint)ix * 0x9E3779B1u ^ (uint)iy * 0x85EBCA77u;
            hash = (hash ^ hash >> 15) * 0x2C1B3C6Du;
            float angle = (hash ^ hash >> 12) * (2 * MathF.PI / 4294967296f);
            return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Unity's float Random.Range can return max itself; NextDouble stays below 1, so this
        /// stub's result stays below max in practice.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// Unity draws the ray as a line in the Scene view; this stub draws nothing.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}
