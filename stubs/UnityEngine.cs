// Stand-in for the Unity engine: only the members that the scripts in src/ call, and a GameObject
// to lay a scene out in code. There is no physics and no rendering: torques, angles and materials
// are values that the scripts set, and nothing moves by itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName) { }
    }

    public class GameObject
    {
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string tag = "Untagged")
        {
            this.tag = tag;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));

        public Component GetComponent(Type type) => gameObject.components.FirstOrDefault(type.IsInstanceOfType);

        // The object's own first, then each child's, depth first and in order.
        public Component[] GetComponentsInChildren(Type type) =>
            gameObject.components.Where(type.IsInstanceOfType)
                .Concat(transform.children.SelectMany(child => child.GetComponentsInChildren(type))).ToArray();
    }

    // A world position only: no rotation or scale.
    public class Transform : Component
    {
        public Vector3 position;
        Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform root => parent == null ? this : parent.root;

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            newParent.children.Add(this);
        }

        public Vector3 InverseTransformPoint(Vector3 point) =>
            new Vector3(point.x - position.x, point.y - position.y, point.z - position.z);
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

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    }

    public class MonoBehaviour : Component { }

    public class Collider : Component { }

    public class WheelCollider : Collider
    {
        public float steerAngle, motorTorque, brakeTorque;
    }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
    }

    public class AudioSource : Component
    {
        public float pitch;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material
    {
        public string name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
