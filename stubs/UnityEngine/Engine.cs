// Stand-in for Unity's player: scenes, the player loop, coroutines, destruction and the box physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's: registers and loads scenes and runs frames. One frame is 1/50 s.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static bool building;
        internal static string pendingScene;
        internal static AsyncOperation loading;

        /// <summary>
        /// The host's: set by Application.Quit.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// The host's: a fresh start of the program, with no objects or scenes and PlayerPrefs read
        /// from their file.
        /// </summary>
        public static void Boot()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            routines.Clear();
            contacts.Clear();
            pendingScene = null;
            loading = null;
            quit = false;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.Read();
        }

        /// <summary>
        /// The host's: build is called to make the scene's objects, as a scene file holds them.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// The host's: loads a scene at once, destroying all but DontDestroyOnLoad objects.
        /// </summary>
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' is missing");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.persistent)
                    DestroyNow(go);
            }
            int first = objects.Count;
            building = true;
            scenes[index].build();
            building = false;
            foreach (GameObject go in objects.Skip(first).Where(go => go.transform.parent == null).ToArray())
                Wake(go);
            foreach (MonoBehaviour b in Behaviours())
                Send(b, "OnLevelWasLoaded", index);
        }

        /// <summary>
        /// The host's: runs one frame.
        /// </summary>
        public static void Frame()
        {
            Input.NextFrame();
            MonoBehaviour[] all = Behaviours();
            foreach (MonoBehaviour b in all.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
            // them on their own fixed timestep, zero or more times per frame.
            if (Time.timeScale > 0)
            {
                SendAll(all, "FixedUpdate");
                PhysicsStep();
            }
            SendAll(all, "Update");
            for (int i = 0; i < routines.Count; i++)
            {
                var r = routines[i];
                if (!Live(r.owner))
                {
                    routines.RemoveAt(i--);
                    continue;
                }
                r.wait -= Time.deltaTime;
                routines[i] = r;
                if (r.wait <= 0 && !Advance(i))
                    i--;
            }
            SendAll(all, "OnGUI");
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
            if (loading != null)
            {
                // Asynchronous loads here finish after four frames, gaining 0.25 a frame, instead
                // of following real loading work.
                loading.progress = Math.Min(1f, loading.progress + 0.25f);
                if (loading.progress >= 1)
                {
                    loading.isDone = true;
                    pendingScene = loading.sceneName;
                    loading = null;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        static MonoBehaviour[] Behaviours() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.awake).ToArray();

        static void SendAll(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.started && Live(b))
                    Send(b, message);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private ones included, if it has one.
        /// </summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || b.destroyed)
                return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void SendTo(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                Send(b, message, arg);
        }

        /// <summary>
        /// Awakens the scripts of an active object and its children, unless a scene is being built.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToArray())
            {
                b.awake = true;
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            routines.Add((owner, routine, 0));
            Advance(routines.Count - 1);
        }

        /// <summary>
        /// Runs routine i to its next yield; false when it ended and was removed.
        /// </summary>
        static bool Advance(int i)
        {
            var r = routines[i];
            if (!r.routine.MoveNext())
            {
                routines.RemoveAt(i);
                return false;
            }
            // Any yield other than WaitForSeconds resumes on the next frame. Unlike Unity, a
            // yielded nested coroutine or other yield instruction is not waited for.
            r.wait = r.routine.Current is WaitForSeconds w ? w.seconds : 0;
            routines[i] = r;
            return true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.destroyed = true;
                foreach (Component c in go.components)
                    Destroyed(c);
                go.transform.parentT?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                Destroyed(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Destroyed(Component c)
        {
            if (c is MonoBehaviour b && b.awake)
                Send(b, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>
        /// Moves the bodies by their velocity, then sends trigger and collision messages for the
        /// pairs of active box colliders that overlap now, against those of the last step.
        /// </summary>
        static void PhysicsStep()
        {
            // Bodies move only by their velocity. Unlike Unity's physics, there is no gravity, no
            // rotation, and no pushing apart of overlapping solid boxes.
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>().Where(rb => !rb.isKinematic))
                rb.transform.position += rb.velocity * Time.deltaTime;

            // Boxes ignore the object's rotation and scale, unlike Unity's box colliders.
            var boxes = Object.FindObjectsOfType<Collider>()
                .Select(c => (c, body: c.GetComponentInParent<Rigidbody>(), min: c.transform.position + c.center - c.size / 2, max: c.transform.position + c.center + c.size / 2))
                .ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < boxes.Length; i++)
            {
                var a = boxes[i];
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    var b = boxes[j];
                    if (a.body == b.body || a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z)
                        continue;
                    now[(a.c, b.c)] = a.c.isTrigger || b.c.isTrigger;
                }
            }
            var last = contacts;
            contacts = now;
            foreach (var pair in now)
            {
                bool entered = !last.ContainsKey(pair.Key);
                if (pair.Value)
                {
                    if (entered)
                        Both(pair.Key, "OnTriggerEnter", c => c);
                }
                else
                {
                    // Solid overlaps get Enter and then Stay on each step. Unlike Unity, no
                    // OnCollisionExit is ever sent, and triggers get no OnTriggerStay.
                    Both(pair.Key, entered ? "OnCollisionEnter" : "OnCollisionStay", c => new Collision(c.gameObject));
                }
            }
            foreach (var pair in last.Where(p => p.Value && !now.ContainsKey(p.Key)))
            {
                if (pair.Key.Item1.gameObject.activeInHierarchy && pair.Key.Item2.gameObject.activeInHierarchy && !pair.Key.Item1.destroyed && !pair.Key.Item2.destroyed)
                    Both(pair.Key, "OnTriggerExit", c => c);
            }
        }

        static void Both((Collider a, Collider b) pair, string message, Func<Collider, object> about)
        {
            SendTo(pair.a.gameObject, message, about(pair.b));
            SendTo(pair.b.gameObject, message, about(pair.a));
        }
    }
}
