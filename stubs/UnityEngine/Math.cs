// Stand-in for the Unity engine: vectors, colours, bounds, Mathf, Random and Time.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 one { get { return new Vector2(1, 1); } }

        public static Vector2 operator /(Vector2 v, float d)
        {
            return new Vector2(v.x / d, v.y / d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Vector3 min { get { return new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2); } }
        public Vector3 max { get { return new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2); } }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        // The maximum is excluded.
        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        /// <summary>
        /// Can never return max here, since NextDouble is below 1, unlike Unity's float Range,
        /// which includes max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }
}
