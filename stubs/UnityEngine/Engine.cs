// Stand-in for the Unity engine's player loop: the messages it sends by name, Invoke's timer,
// Instantiate and Destroy, and the one call that runs a frame for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        class Call
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Call> calls = new List<Call>();

        // Set by Application.Quit: the host ends its loop.
        public static bool quit;
        // Exceptions thrown by the scripts' messages, logged as the engine does and counted.
        public static int exceptions;

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            calls.Clear();
            quit = false;
            exceptions = 0;
            Time.time = 0;
        }

        // Start where due, Update on every live behaviour, then the Invokes that fall due.
        public static void Frame(float step)
        {
            Time.deltaTime = step;
            Time.time += step;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started)
                {
                    Send(b, "Update");
                }
            }
            Call next;
            while ((next = calls.Find(c => c.due <= Time.time)) != null)
            {
                calls.Remove(next);
                Send(next.target, next.method);
            }
        }

        static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null)
            {
                // An Invoke or message naming a method that does not exist is dropped silently
                // here; Unity's Invoke logs a message for it.
                return;
            }
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                exceptions++;
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float delay)
        {
            Call call = new Call { target = target, method = method, due = Time.time + delay };
            int at = calls.FindIndex(c => c.due > call.due);
            calls.Insert(at < 0 ? calls.Count : at, call);
        }

        internal static void Cancel(MonoBehaviour target)
        {
            calls.RemoveAll(c => c.target == target);
        }

        // A new component: its public list, array and string fields start empty, as scene loading
        // leaves them.
        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (t.IsArray && t.GetArrayRank() == 1 && !IsList(t.GetElementType()))
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (!t.IsArray && IsList(t) && !IsList(t.GetGenericArguments()[0]))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
        }

        static bool IsList(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        // OnEnable for each behaviour below go that has become live, OnDisable for each that stopped.
        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                bool now = b.gameObject.activeInHierarchy && behaviours.Contains(b);
                if (now != b.live)
                {
                    b.live = now;
                    Send(b, now ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            Refresh(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType());
                    map[c] = made;
                    Attach(copy, made);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.Reparent(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Every field is copied, private ones included; Unity's Instantiate copies only
            // serialized fields and leaves the others at their defaults.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is UnityEvent)
                    {
                        value = Activator.CreateInstance(value.GetType());
                    }
                    else if (value is ICollection list)
                    {
                        value = value is Array a ? a.Clone() : Activator.CreateInstance(value.GetType(), list);
                    }
                    else if (value != null && map.ContainsKey(value))
                    {
                        value = map[value];
                    }
                    f.SetValue(to, value);
                }
            }
        }

        internal static void Destroy(GameObject go)
        {
            // Takes effect at once here; Unity destroys the object at the end of the current
            // frame.
            go.active = false;
            Refresh(go);
            go.transform.Reparent(null);
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                behaviours.Remove(b);
                Cancel(b);
            }
            RemoveTree(go.transform);
        }

        static void RemoveTree(Transform t)
        {
            objects.Remove(t.gameObject);
            foreach (Transform child in t.children)
            {
                RemoveTree(child);
            }
        }
    }
}
