// Stand-in for the Unity engine, which these machines lack: its vector maths, the camera's ray
// through a pixel, and raycasts against the floor, in plain form.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0f, 1f);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        // Degrees, applied as Unity does: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * (float)Math.PI / 360f;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Turns the vector: q v q*.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
        public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }

    public struct Ray
    {
        public Vector3 origin { get; private set; }
        public Vector3 direction { get; private set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            this.origin = origin;
            this.direction = direction * (1f / length);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        // Each active object on a masked layer is a flat horizontal plane at its height; the nearest
        // hit within maxDistance counts.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // Unlike Unity, which hits only colliders, any active object on a masked layer counts
            // here, with no collider needed and no bound across its plane.
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject o in Engine.Objects)
            {
                if (!o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
                    continue;
                float distance = (o.transform.position.y - ray.origin.y) / ray.direction.y;
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hit = true;
                }
            }
            return hit;
        }
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = Array.IndexOf(Engine.Layers, layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public class Camera : Component
    {
        // A fixed screen and vertical field of view.
        const float Width = 1920, Height = 1080, FieldOfView = 60;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        // A perspective ray from the camera's position through the pixel, turned by its rotation.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(FieldOfView * Math.PI / 360);
            // The ray starts at the camera's position, while Unity starts a perspective ray on the
            // near clip plane.
            Vector3 local = new Vector3((pos.x / Width * 2 - 1) * tan * Width / Height, (pos.y / Height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
