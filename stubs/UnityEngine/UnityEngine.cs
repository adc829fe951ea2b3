// A plain stand-in for the Unity engine: only what the scripts in src/ call, plus what the host
// (example/ and the tests) needs to build a scene and run frames. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public readonly record struct Color(string name)
    {
        public static Color red => new Color("red");
        public static Color yellow => new Color("yellow");
        public static Color green => new Color("green");
        public static Color blue => new Color("blue");

        public override string ToString() => name;
    }

    public enum KeyCode { Space, DownArrow }

    public enum PrimitiveType { Cube }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Time
    {
        // Set by the host before each frame.
        public static float deltaTime;
    }

    public static class Input
    {
        // The keys down in this frame, set by the host.
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Prints the colour and both end points to the console, unlike Unity, which draws the line
        /// in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"{color} {from} {to}");
    }

    public class Object
    {
        bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // The object and its components leave the scene at once.
        public static void Destroy(GameObject obj)
        {
            // Only this object and its components are destroyed, and at once. Unity waits until
            // the end of the frame and also destroys the object's children.
            GameObject.scene.Remove(obj);
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
        }

        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject();
            foreach (Component c in original.components.Skip(1))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.scene.SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        // Every object in the scene; an object the host removes from it is an asset, such as a prefab.
        public static readonly List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, adding a MonoBehaviour does not call its Awake, so the host must call
            // it.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // A bare object: no mesh and no collider.
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Collider : Component { }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;

        public Vector3 localScale = Vector3.one;

        // World position: a child moves with its parent.
        public Vector3 position
        {
            // Only the parent's position is added here, while Unity also applies the parent's
            // rotation and scale.
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                parentTransform = value;
                position = p;
            }
        }

        public int childCount => GameObject.scene.Count(g => g.transform.parent == this);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Hits the nearest collider whose box (its scale, around its position) the ray meets.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 p = c.transform.position, h = c.transform.localScale * 0.5f;
                // With near starting at 0, a ray that begins inside a box hits it. Unity does not
                // report a collider that the ray starts inside.
                float near = 0, far = nearest;
                if (Slab(origin.x, direction.x, p.x, h.x, ref near, ref far)
                    && Slab(origin.y, direction.y, p.y, h.y, ref near, ref far)
                    && Slab(origin.z, direction.z, p.z, h.z, ref near, ref far))
                {
                    nearest = near;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider;
        }

        // Narrows [near, far] to where the ray lies within centre +- half on one axis.
        static bool Slab(float origin, float direction, float centre, float half, ref float near, ref float far)
        {
            if (direction == 0)
                return Math.Abs(origin - centre) <= half;
            float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }
}
