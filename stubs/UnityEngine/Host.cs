// Stand-in for the Unity engine's player loop, with the host's part: load the built scene, run
// frames, send messages, feed input and reset the whole world between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeAt;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static bool loaded;
        static int frame;

        /// <summary>Set by Application.Quit: the host's run ends.</summary>
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>
        /// The scene is built: Awake for every active object, in the order they were made.
        /// </summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToList())
            {
                Awaken(go);
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / Time.deltaTime));
        }

        /// <summary>
        /// One frame: Start for new behaviours, Update, coroutines, then Invoke and animation events.
        /// </summary>
        public static void RunFrames(int count)
        {
            for (int n = 0; n < count && !quit; n++)
            {
                frame++;
                Time.time += Time.deltaTime;
                var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
                foreach (MonoBehaviour mb in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy))
                {
                    // Only Update runs each frame here; Unity also runs FixedUpdate and
                    // LateUpdate, which this loop does not call.
                    Call(mb, "Update");
                }
                foreach (Routine r in routines.ToList())
                {
                    if (r.frame < frame && Time.time >= r.wakeAt && routines.Contains(r)) Step(r);
                }
                foreach (var t in timers.ToList())
                {
                    if (Time.time < t.Key) continue;
                    timers.Remove(t);
                    t.Value();
                }
                Input.wasDown = Input.down;
                Input.escape = false;
            }
        }

        public static void Touch(float x, float y)
        {
            Input.down = true;
            Drag(x, y);
        }

        public static void Drag(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            RunFrames(1);
        }

        public static void Release()
        {
            Input.down = false;
            RunFrames(1);
        }

        /// <summary>The device back key, held for one frame.</summary>
        public static void Back()
        {
            Input.escape = true;
            RunFrames(1);
        }

        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            // A method that no component has is passed over silently here; Unity's SendMessage,
            // with its default options, logs an error when nothing receives it.
            foreach (Component c in go.components.ToList())
            {
                Call(c, method, args);
            }
        }

        public static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToList())
            {
                SendMessage(go, method, args);
            }
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            timers.Clear();
            loaded = quit = Input.down = Input.wasDown = Input.escape = false;
            frame = 0;
            Time.time = 0f;
            PlayerPrefs.DeleteAll();
            // As a domain reload does: each behaviour's static reference to an instance of its own is cleared.
            foreach (Type t in typeof(Host).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Component))))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.FieldType == t))
                {
                    f.SetValue(null, null);
                }
            }
            Firebase.Analytics.FirebaseAnalytics.events.Clear();
            Billing.Store.Reset();
        }

        internal static void Awaken(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                mb.awoken = true;
                // Only Awake is called here; Unity also calls OnEnable on each behaviour right
                // after its Awake.
                Call(mb, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void StopInactive()
        {
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        internal static void Schedule(float delay, Action action)
        {
            timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action));
        }

        /// <summary>Calls the named method, of any access, when the target has one taking these arguments.</summary>
        internal static bool Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method && m.GetParameters().Length == args.Length)
                    {
                        // An exception from the called method propagates out of the frame loop and
                        // ends the run; Unity logs such an exception and goes on with the other
                        // behaviours.
                        m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
