// Stand-in for the Unity engine: only the members the mod calls, over a world of live game objects held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { S = 115, LeftShift = 304, LeftAlt = 308 }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public class Object
    {
        public virtual string name { get; set; }
        // As in Unity, an object the engine did not make (a component built with a constructor) compares equal to null.
        internal virtual bool native => true;
        private static bool isNull(Object o) => !(o is object) || !o.native;
        public static implicit operator bool(Object o) => !isNull(o);
        public static bool operator ==(Object a, Object b) => isNull(a) ? isNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        public static Object[] FindObjectsOfType(Type type) =>
            GameObject.live.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            live.Add(this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.attachTo(this);
            components.Add(component);
            // Only Awake runs here; Unity also calls OnEnable, and it calls Start before the next
            // frame.
            type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public bool TryGetComponent<T>(out T component) where T : Component
        {
            component = (T)GetComponent(typeof(T));
            return component != null;
        }
    }

    public class Component : Object
    {
        private GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        internal void attachTo(GameObject gameObject) => owner = gameObject;
        internal override bool native => owner is object;
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Sprite : Object { }

    public class Rigidbody : Component { }

    public class Collider : Component
    {
        /// <summary>
        /// Looks only at the collider's own game object, while Unity also finds a Rigidbody on a
        /// parent.
        /// </summary>
        public Rigidbody attachedRigidbody => (Rigidbody)gameObject.GetComponent(typeof(Rigidbody));
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // Each live collider is a flat ground at its transform's height; a downward ray hits the highest one below it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            // The layerMask and the ray's x and z are ignored, and only downward rays hit; Unity
            // tests real collider shapes on the masked layers in any direction.
            var hit = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
                .Where(c => direction.y < 0 && c.transform.position.y <= origin.y && origin.y - c.transform.position.y <= maxDistance)
                .OrderByDescending(c => c.transform.position.y).FirstOrDefault();
            if (hit == null)
                return false;
            hitInfo.collider = hit;
            hitInfo.point = new Vector3(origin.x, hit.transform.position.y, origin.z);
            return true;
        }
    }
}
