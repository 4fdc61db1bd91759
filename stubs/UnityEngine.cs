// Plain stand-in for Unity, only the members the mod calls and what a host needs to build a model.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static implicit operator bool(Object _object) => _object != null;
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string _name)
        {
            AddComponent<Transform>().name = _name;
        }

        public Transform transform => (Transform)components[0];

        public void SetActive(bool _value) => activeSelf = _value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>()
            .Concat(gameObject.transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
    }

    public class Transform : Component
    {
        public string name;
        public Vector3 position;
        public readonly List<Transform> children = new List<Transform>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3 { x = a.x + b.x, y = a.y + b.y, z = a.z + b.z };
    }
}
