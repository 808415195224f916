// Stand-in for the Unity engine: objects, components and their lifecycle, as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// No equality override here, so a destroyed object still compares unequal to null; Unity's
    /// Object reports a destroyed object as equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the object's tree with every component; a field that points inside the tree
        /// points at the clone. The clone keeps the original's active state.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Clone(source, map);
            copy.transform.SetParent(parent);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.ContainsKey(o))
                        {
                            f.SetValue(c, map[o]);
                        }
                        else if (value is Object[] array)
                        {
                            var mapped = (Object[])array.Clone();
                            for (int i = 0; i < mapped.Length; i++)
                            {
                                if (mapped[i] != null && map.ContainsKey(mapped[i])) mapped[i] = map[mapped[i]];
                            }
                            f.SetValue(c, mapped);
                        }
                    }
                }
            }
            Host.Awaken(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.components.Clear();
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            copy.self = source.activeSelf;
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once in this stub; Unity delays the destruction until the end of
            // the current frame.
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                foreach (Transform t in go.GetComponentsInTree<Transform>())
                {
                    t.gameObject.destroyed = true;
                    Host.objects.Remove(t.gameObject);
                }
                Host.StopInactive();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, destroyed;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the given types only RectTransform is used, to choose the transform; Unity's
            // constructor adds every listed component.
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        public void SetActive(bool value)
        {
            self = value;
            if (value)
            {
                Host.Awaken(this);
            }
            else
            {
                Host.StopInactive();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Host.Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Itself first, then its children depth first; inactive objects are passed over.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInTree<T>(true).FirstOrDefault();
        }

        internal IEnumerable<T> GetComponentsInTree<T>(bool activeOnly = false)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            foreach (T c in components.OfType<T>().ToList()) yield return c;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (T c in child.gameObject.GetComponentsInTree<T>(activeOnly)) yield return c;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Runs the routine to its first yield; an inactive object logs an error and runs nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return;
            }
            var r = new Host.Routine { owner = this, body = routine };
            Host.routines.Add(r);
            Host.Step(r);
        }

        public void Invoke(string methodName, float time)
        {
            Host.Schedule(time, () => Host.Call(this, methodName));
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            // Only the parents' positions are added; Unity also applies each parent's rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 right
        {
            get
            {
                // Only this transform's own z angle is used; Unity's right follows the full world
                // rotation, parents included.
                double a = localEulerAngles.z * Math.PI / 180.0;
                return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0f);
            }
        }

        public void SetParent(Transform p)
        {
            // localPosition is kept, so the world position shifts with the new parent; Unity's
            // one-argument SetParent keeps the world position instead.
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
