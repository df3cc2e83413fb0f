// Stand-in for the Unity engine's object tree (UnityEngine): GameObjects with their components and
// Transforms, found, copied and destroyed as the engine does it. Not the engine: nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object : Il2CppSystem.Object
{
    // What Destroy takes out of the tree at the end of the frame
    private static readonly List<GameObject> doomed = new();

    // A deep copy of the object, its children and their components, under parent
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        GameObject copy = (original as GameObject ?? (original as Component).gameObject).Copy(parent);
        copy.name += "(Clone)";
        return original is GameObject ? (T)(Object)copy : (T)(Object)copy.transform;
    }

    public static void Destroy(Object obj) => doomed.Add((GameObject)obj);

    internal static void DestroyDoomed()
    {
        foreach (GameObject obj in doomed) { obj.transform.siblings.Remove(obj.transform); obj.destroyed = true; }
        doomed.Clear();
    }

    public static T FindObjectOfType<T>() where T : Component =>
        Transform.roots.Select(root => root.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
}

public class MissingReferenceException(string message) : System.Exception(message);

public sealed class GameObject : Object
{
    public string name;
    public Transform transform { get; private set; }
    public bool activeSelf { get; private set; } = true;
    internal bool destroyed;
    private List<Component> components = new();

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        // A new object is a root until it is given a parent
        (transform = AddComponent<RectTransform>()).parent = null;
    }

    public static GameObject Find(string name) => Transform.roots.Find(root => root.name == name.TrimStart('/'))?.gameObject;

    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    public void SetActive(bool value) => activeSelf = destroyed ? throw new MissingReferenceException($"{name} has been destroyed") : value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

    // Self first, then each child's tree in order
    public T[] GetComponentsInChildren<T>() where T : Component =>
        components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

    internal GameObject Copy(Transform parent)
    {
        GameObject copy = (GameObject)MemberwiseClone();
        copy.components = components.Select(component => component.Copy(copy)).ToList();
        copy.transform = copy.GetComponent<Transform>();
        foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
        copy.transform.parent = parent;
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    internal virtual Component Copy(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    internal static readonly List<Transform> roots = new();
    internal List<Transform> children = new();
    private Transform parentTransform;

    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale = Vector3.one;

    internal List<Transform> siblings => parentTransform?.children ?? roots;

    // Local values stay as they are: no world space is kept here
    public Transform parent
    {
        get => parentTransform;
        set { siblings.Remove(this); parentTransform = value; siblings.Add(this); }
    }

    public void SetParent(Transform parent, bool worldPositionStays) => this.parent = parent;

    public Transform Find(string path) =>
        path.Split('/').Aggregate(this, (found, name) => found?.children.Find(child => child.name == name));

    // foreach walks a snapshot of the children
    public IEnumerator<Il2CppSystem.Object> GetEnumerator() => children.ToList<Il2CppSystem.Object>().GetEnumerator();

    internal override Component Copy(GameObject owner)
    {
        Transform copy = (Transform)base.Copy(owner);
        copy.children = new();
        copy.parentTransform = null;
        return copy;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}
