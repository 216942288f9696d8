// Stand-in for the Unity engine (UnityEngine): objects, components and the transform hierarchy.
// No engine runs here; EngineHost delivers the messages and runs the frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool destroyed => false;

        public static void Destroy(Object obj)
        {
            EngineHost.destroy(obj);
        }

        /// <summary>
        /// Only a GameObject can be cloned here: a component fails the cast with
        /// InvalidCastException. Unity instead clones the component's whole object and returns the
        /// copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)EngineHost.instantiate((GameObject)(Object)original);
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool isPrefab;
        internal bool isDestroyed;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public bool activeSelf => selfActive;

        public bool activeInHierarchy => selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Prefabs that the host makes stay outside the scene until instantiated.
        internal bool running => !isDestroyed && !transform.root.gameObject.isPrefab && activeInHierarchy;

        internal override bool destroyed => isDestroyed;

        public void SetActive(bool value)
        {
            EngineHost.setActive(this, value);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// Unlike Unity, which by default returns components only from active objects, this
        /// depth-first search also finds them on inactive ones.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { owner = this };
            components.Add(component);
            EngineHost.wake(component);
            return component;
        }

        public void SendMessage(string methodName)
        {
            EngineHost.sendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineHost.sendMessage(this, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            return EngineHost.scene().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.scene().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.scene().Where(o => o.tag == tag).ToArray();
        }

        internal List<GameObject> subtree()
        {
            List<GameObject> all = new List<GameObject> { this };
            foreach (Transform child in transform.children)
            {
                all.AddRange(child.gameObject.subtree());
            }
            return all;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public string tag => owner.tag;

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        internal override bool destroyed => owner.isDestroyed;

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        internal Component copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineHost.invoke(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invoke(this, methodName, time, repeatRate);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 worldPosition;

        /// <summary>
        /// Rotation and scale are plain fields here: changing them neither turns, scales nor moves
        /// the children, as a Unity transform would.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Positions are world positions; moving a transform carries its children along.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                {
                    child.position += delta;
                }
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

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
    }

    public class HideInInspector : System.Attribute
    {
    }
}
