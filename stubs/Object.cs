// Stand-in for the Unity engine's objects (Object, GameObject, Component, Transform, MonoBehaviour):
// only the members the game's scripts call, doing the engine's work plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    public string name;

    /// <summary>A destroyed object counts as null.</summary>
    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Copies the GameObject with its children and components, field by field; a field that points
    /// inside the copied object points at the copy. The copy then wakes.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object => Clone(original, Owner(original).transform.localPosition);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position);

    static T Clone<T>(T original, Vector3 position) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        Copy(Owner(original), map).transform.localPosition = position;
        foreach (Object copy in map.Values.Where(v => v is Component && !(v is Transform)))
        {
            for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object inside))
                    {
                        f.SetValue(copy, inside);
                    }
                }
            }
        }
        Engine.Wake(map.Values.OfType<GameObject>().ToList());
        return (T)map[original];
    }

    /// <summary>The GameObject itself, or the one a component is on.</summary>
    static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

    static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
        map[source] = copy;
        map[source.transform] = copy.transform;
        copy.transform.localPosition = source.transform.localPosition;
        copy.transform.localScale = source.transform.localScale;
        foreach (Component c in source.components.Skip(1))
        {
            var component = (Component)c.MemberwiseClone();
            copy.components.Add(component);
            map[c] = component;
        }
        foreach (Transform child in source.transform.children)
        {
            Transform copied = Copy(child.gameObject, map).transform;
            copied.parentTransform = copy.transform;
            copy.transform.children.Add(copied);
        }
        return copy;
    }

    /// <summary>Acts at the end of the frame, or once delay seconds have passed.</summary>
    public static void Destroy(Object obj, float delay = 0) => Engine.destroys.Add((obj, Engine.now + delay));

    public static void DestroyImmediate(Object obj) => Engine.Remove(obj);

    public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;

    public static T FindObjectOfType<T>() where T : Object =>
        Engine.live.Where(g => g).SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => c);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    internal bool kept;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.Created(this);
    }

    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInParent<T>()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return default;
    }

    public static GameObject Find(string name) => Engine.live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>Position only, relative to the parent; scale is the object's own.</summary>
public class Transform : Component
{
    internal Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation;

    public Vector3 position
    {
        get => parentTransform ? parentTransform.position + localPosition : localPosition;
        set => localPosition = parentTransform ? value - parentTransform.position : value;
    }

    public Transform parent
    {
        get => parentTransform;
        set => SetParent(value);
    }

    /// <summary>Keeps the world position.</summary>
    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
        position = world;
    }
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });

    /// <summary>Pending Invoke calls go on.</summary>
    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this && r.body != null);

    public void Invoke(string methodName, float time) => Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, due = Engine.now + time });
}
