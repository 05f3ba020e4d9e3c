// Stand-in for the Unity engine: objects, components, the scene tree and tags.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject works here: a component throws an invalid cast, whereas Unity
            // clones the component's whole object.
            return (T)(Object)Engine.Clone((GameObject)(Object)original);
        }

        public static void Destroy(Object obj)
        {
            // A component throws an invalid cast here, where Unity removes just that component.
            Engine.Destroy((GameObject)obj);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool live, started;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.Cancel(this);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        readonly Transform root;

        public GameObject(string name)
        {
            this.name = name;
            root = new Transform { owner = this };
            components.Add(root);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return root; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (root.parent == null || root.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Engine.Attach(this, c);
            Engine.Refresh(this);
            return c;
        }

        // The components of this object and the objects below it, in the order they are drawn:
        // the live ones only, unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (go.active || includeInactive)
            {
                found.AddRange(go.components.FindAll(c => c is T).ConvertAll(c => (T)(object)c));
                foreach (Transform child in go.transform.children)
                {
                    Collect(child.gameObject, found, includeInactive);
                }
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        public Transform parent { get { return up; } }

        public void SetParent(Transform p)
        {
            Reparent(p);
            Engine.Refresh(owner);
        }

        internal void Reparent(Transform p)
        {
            if (up != null)
            {
                up.children.Remove(this);
            }
            up = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        // Order among siblings: the last is drawn on top.
        public void SetAsLastSibling()
        {
            if (up != null)
            {
                up.children.Remove(this);
                up.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Adds the local positions up the tree and ignores the parents' scale and rotation,
            // unlike Unity's Transform.position.
            get { return up == null ? localPosition : up.position + localPosition; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = up == null ? new Vector3(1, 1, 1) : up.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        internal float angle
        {
            get { return (up == null ? 0 : up.angle) + eulerAngles.z; }
        }
    }
}
