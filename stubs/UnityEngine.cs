// Plain stand-in for the Unity members that the mod and its host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public static implicit operator bool(Object _object) => _object != null;
}

public class GameObject : Object
{
    public bool activeSelf = true;
    public List<Component> components = new();

    public GameObject(string _name)
    {
        components.Add(new Transform { name = _name, gameObject = this });
    }

    public Transform transform => (Transform)components[0];

    public void SetActive(bool _value) => activeSelf = _value;

    public void AddComponent<T>() where T : Component, new() => components.Add(new T { gameObject = this });
}

public class Component : Object
{
    public GameObject gameObject;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Includes components on inactive children too, unlike Unity, which skips inactive GameObjects
    /// unless includeInactive is true.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>()
        .Concat(gameObject.transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
}

public class Transform : Component
{
    public string name;
    public Vector3 position;
    public List<Transform> children = new();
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
