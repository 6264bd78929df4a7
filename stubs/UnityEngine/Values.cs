// A plain stand-in for the Unity engine: the values, settings and queries that the game's scripts call, no more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Equality here, == included, is exact, while Unity's == on Vector3 allows a tiny difference.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Empty: Unity draws the line in the Scene view, but nothing is drawn here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    // The project's layers, as its settings name them; the host adds its own after "Default".
    public static class LayerMask
    {
        public static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
    }

    public static class Physics2D
    {
        // The collider on a layer in the mask that the segment meets nearest its start, or null.
        public static Collider2D Linecast(Vector3 start, Vector3 end, int layerMask) {
            // Returns the Collider2D or null, where Unity's Linecast returns a RaycastHit2D.
            Collider2D nearest = null;
            float nearestAt = float.MaxValue;
            foreach(var collider in PlayerLoop.Components<Collider2D>()) {
                var centre = collider.transform.position;
                float enter = 0f, leave = 1f;
                if((layerMask & 1 << collider.gameObject.layer) != 0
                        && Clip(start.x, end.x - start.x, centre.x, collider.size.x, ref enter, ref leave)
                        && Clip(start.y, end.y - start.y, centre.y, collider.size.y, ref enter, ref leave)
                        && enter < nearestAt) {
                    nearest = collider;
                    nearestAt = enter;
                }
            }
            return nearest;
        }

        // Narrows [enter, leave], the part of the segment inside the box, along one axis.
        private static bool Clip(float from, float along, float centre, float size, ref float enter, ref float leave) {
            float low = centre - size / 2, high = centre + size / 2;
            if(along == 0f) {
                return from >= low && from <= high;
            }
            float a = (low - from) / along, b = (high - from) / along;
            enter = Math.Max(enter, Math.Min(a, b));
            leave = Math.Min(leave, Math.Max(a, b));
            return enter <= leave;
        }
    }
}
