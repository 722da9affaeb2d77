// Stand-in for the Unity engine: game objects, their components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {
    public virtual string name { get; set; }

    // The object goes, with its children, at the end of the frame.
    public static void Destroy(Object obj) {
        // Takes only GameObjects: a component passed in throws InvalidCastException, unlike Unity,
        // which removes just that component.
        Engine.destroying.Add((GameObject)obj);
    }
}

public enum PrimitiveType { Cube, Quad }

public class GameObject : Object {
    public Transform transform;
    internal List<Component> components = new List<Component>();
    internal bool activeSelf = true;
    internal bool destroyed;

    public GameObject() {
        name = "New Game Object";
        transform = new Transform();
        transform.gameObject = this;
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy {
        get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value) {
        activeSelf = value;
    }

    public Component AddComponent(string className) {
        Type type = Engine.FindType(className);
        if (type != null) return AddComponent(type);
        Console.Error.WriteLine("Can't add component '" + className + "': there is no such class.");
        return null;
    }

    public Component AddComponent(Type type) {
        Component c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        components.Add(c);
        if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
        return c;
    }

    // The first of that type or of a subclass.
    public Component GetComponent(Type type) {
        return components.FirstOrDefault(type.IsInstanceOfType);
    }

    // The object itself, then its active children.
    public Component GetComponentInChildren(Type type) {
        Component c = GetComponent(type);
        foreach (Transform child in transform.children) {
            if (c != null) break;
            if (child.gameObject.activeSelf) c = child.gameObject.GetComponentInChildren(type);
        }
        return c;
    }

    public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
    public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }

    // A Cube or Quad has a MeshRenderer and a MeshCollider.
    public static GameObject CreatePrimitive(PrimitiveType type) {
        GameObject obj = new GameObject();
        obj.name = type.ToString();
        obj.AddComponent(typeof(MeshRenderer));
        // Unity gives a Cube a BoxCollider rather than a MeshCollider, and gives both primitives a
        // MeshFilter. Here each primitive gets only these two components.
        obj.AddComponent(typeof(MeshCollider));
        return obj;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform { get { return gameObject.transform; } }
    public Renderer renderer { get { return gameObject.renderer; } }
    public Collider collider { get { return gameObject.collider; } }

    public Component GetComponent(Type type) {
        return gameObject.GetComponent(type);
    }

    // A component's name is its GameObject's.
    public override string name {
        get { return gameObject.name; }
        set { gameObject.name = value; }
    }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool started;

    public static void print(object message) {
        // Writes to standard output, unlike Unity, where print logs through Debug.Log to the
        // console.
        Console.WriteLine(message);
    }

    // Runs to the first yield at once; the frames run the rest.
    public void StartCoroutine(IEnumerator routine) {
        // Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that
        // StopCoroutine can take. A routine that ends before its first yield is never listed with
        // the engine.
        Coroutine c = new Coroutine(this, routine);
        if (c.Step()) Engine.coroutines.Add(c);
    }
}

public class Transform : Component {
    Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    Vector3 localPositionValue;
    Quaternion localRotation = Quaternion.identity;
    Vector3 localScaleValue = Vector3.one;

    // A new parent keeps the world position, rotation and scale; the transform itself as parent changes nothing.
    public Transform parent {
        get { return parentTransform; }
        set {
            if (value == this) return;
            Vector3 p = position;
            Quaternion r = rotation;
            Vector3 s = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
            position = p;
            rotation = r;
            localScale = Divide(s, value == null ? Vector3.one : value.lossyScale);
        }
    }

    public Vector3 localPosition {
        get { return localPositionValue; }
        set { localPositionValue = value; }
    }

    public Vector3 position {
        get {
            if (parentTransform == null) return localPositionValue;
            return parentTransform.position + parentTransform.rotation * Multiply(parentTransform.lossyScale, localPositionValue);
        }
        set {
            if (parentTransform == null) localPositionValue = value;
            else localPositionValue = Divide(parentTransform.rotation.Inverse() * (value - parentTransform.position), parentTransform.lossyScale);
        }
    }

    public Quaternion rotation {
        get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
        set { localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse() * value; }
    }

    public Vector3 eulerAngles {
        get { return rotation.eulerAngles; }
        set { rotation = Quaternion.Euler(value); }
    }

    public Vector3 localEulerAngles {
        get { return localRotation.eulerAngles; }
        set { localRotation = Quaternion.Euler(value); }
    }

    public Vector3 localScale {
        get { return localScaleValue; }
        set { localScaleValue = value; }
    }

    public Vector3 lossyScale {
        get { return parentTransform == null ? localScaleValue : Multiply(parentTransform.lossyScale, localScaleValue); }
    }

    public Vector3 up { get { return rotation * Vector3.up; } }
    public Vector3 right { get { return rotation * Vector3.right; } }

    // In the transform's own space.
    public void Translate(Vector3 translation) {
        position = position + rotation * translation;
    }

    // In the transform's own space, in degrees.
    public void Rotate(Vector3 eulerAngles) {
        localRotation = localRotation * Quaternion.Euler(eulerAngles);
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        Quaternion turn = Quaternion.AngleAxis(angle, axis);
        position = point + turn * (position - point);
        rotation = turn * rotation;
    }

    internal static Vector3 Multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
}

}
