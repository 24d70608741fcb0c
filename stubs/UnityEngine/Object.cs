// Stand-in for the Unity engine, not Unity: objects, game objects and their components, with
// only the members the project calls. Positions ignore the parents' scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of what the engine owns. A destroyed object equals null and is false.</summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
        private static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        /// <summary>Copies a GameObject to the root: its name, active state, pose and components.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                copy.Attach(component.CloneComponent());
            return copy;
        }

        /// <summary>Destroys a GameObject at once, with its children, after running OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && gameObject)
                Engine.Destroy(gameObject);
        }
    }

    /// <summary>A thing in the scene: a Transform and other components.</summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.Attach(this.transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            this.activeSelf = value;
            Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!this.components.Any(required.type.IsInstanceOfType))
                    this.AddComponent(required.type);
            }
            Component component = (Component)Activator.CreateInstance(type);
            Engine.Deserialize(component);
            this.Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
            if (this.activeInHierarchy)
                Engine.Awake(component);
        }

        public T GetComponent<T>() where T : Component => this.components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = this.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() is T found)
                    return found;
            }
            return null;
        }

        /// <summary>Its components of type T and those of its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            if (!this.activeInHierarchy)
                return new T[0];
            return this.components.OfType<T>().Concat(this.transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>Calls the named method on each of its MonoBehaviours that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in this.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(behaviour, methodName, value);
        }
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;
        public Renderer renderer => this.GetComponent<Renderer>();
        public T GetComponent<T>() where T : Component => this.gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : Component => this.gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => this.gameObject.GetComponentsInChildren<T>();

        internal Component CloneComponent()
        {
            Component copy = (Component)this.MemberwiseClone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    /// <summary>A component that can be switched off.</summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>A script: the engine calls its messages (Awake, Start, Update...) by name.</summary>
    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Position, rotation and scale, relative to the parent.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => this.parentTransform;
            set
            {
                Vector3 worldPosition = this.position;
                Quaternion worldRotation = this.rotation;
                this.parentTransform?.children.Remove(this);
                this.parentTransform = value;
                value?.children.Add(this);
                this.position = worldPosition;
                this.rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition;
            set => this.localPosition = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * (value - this.parent.position);
        }

        public Quaternion rotation
        {
            get => this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation;
            set => this.localRotation = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * value;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self)
                this.localRotation = this.localRotation * turn;
            else
                this.rotation = turn * this.rotation;
        }
    }

    public enum Space { World, Self }
}
