// Stand-in for the Unity engine: a scene of every GameObject made, assets by path.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Only a null check, unlike Unity, where a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object exists) => exists != null;

        /// <summary>
        /// Takes the first T of each GameObject in creation order; Unity returns every instance
        /// with no promised order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => GameObject.scene.Select(gameObject => gameObject.GetComponent<T>()).Where(found => found).ToArray();

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject();
            copy.components = original.components.Select(component => (Component)component.MemberwiseClone()).ToList();
            copy.components.ForEach(component => component.gameObject = copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform => GetComponent<Transform>();

        public GameObject()
        {
            AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Collider : Component
    {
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

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Object.FindObjectsOfType<Collider>()
            .Where(collider => Vector3.Distance(collider.transform.position, position) <= radius).ToArray();
    }

    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path);

        /// <summary>
        /// A missing path throws here, unlike Unity, which returns null.
        /// </summary>
        public static Object Load(string path) => assets[path];
    }
}

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        public static bool active;
    }
}
