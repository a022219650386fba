// Stand-in for the Unity host program (not rebuilt here): its player loop, one frame of 0.02 s of game
// time in Unity's order, its build list of scenes, deferred destroys, InvokeRepeating and a step of box
// physics. example/ and the tests drive it; it has no game logic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const float step = 0.02f;
        public static readonly List<Action> buildList = new List<Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static int activeScene;
        internal static int? sceneToLoad;
        private static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();
        private static readonly List<Repeating> repeats = new List<Repeating>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private class Repeating
        {
            public MonoBehaviour target;
            public string method;
            public double next;
            public float rate;
        }

        // Takes a built object and its children out of the scene, for Instantiate to copy.
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (GameObject part in Tree(prefab))
            {
                objects.Remove(part);
                pending.RemoveAll(b => ReferenceEquals(b.gameObject, part));
            }
            return prefab;
        }

        // Destroys every object of the current scene and builds the scene at buildIndex.
        public static void LoadScene(int buildIndex)
        {
            objects.ToList().ForEach(Kill);
            pending.Clear();
            destroys.Clear();
            repeats.Clear();
            touching.Clear();
            sceneToLoad = null;
            activeScene = buildIndex;
            buildList[buildIndex]();
        }

        // One frame; touchX is the finger's screen x while it is down, null while it is up.
        public static void Frame(float? touchX = null)
        {
            Input.Touch(touchX);
            Time.Advance(step);
            // Unlike Unity, which runs Awake as soon as an active object is made or instantiated,
            // here Awake and Start both wait for the start of the next frame.
            List<MonoBehaviour> ready = pending.Where(b => objects.Contains(b.gameObject) && b.gameObject.activeInHierarchy).ToList();
            pending.RemoveAll(b => b.destroyed || ready.Contains(b));
            ready.ForEach(b => Call(b, "Awake"));
            foreach (MonoBehaviour behaviour in ready)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // Each frame runs exactly one FixedUpdate with the same 0.02 s as Update, whereas
            // Unity may run several or none per frame and ties Update's time to the clock.
            Send("FixedUpdate");
            Simulate();
            Send("Update");
            foreach (Repeating repeat in repeats.ToList())
            {
                if (repeat.target.destroyed)
                {
                    repeats.Remove(repeat);
                }
                else if (Time.clock >= repeat.next)
                {
                    repeat.next += repeat.rate;
                    Call(repeat.target, repeat.method);
                }
            }
            Send("OnGUI");
            foreach ((Object target, double time) due in destroys.Where(d => d.time <= Time.clock).ToList())
            {
                destroys.Remove(due);
                Kill(due.target);
            }
            if (sceneToLoad.HasValue)
            {
                LoadScene(sceneToLoad.Value);
            }
        }

        internal static IEnumerable<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(child => Tree(child.gameObject))).ToList();
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Live().OfType<MonoBehaviour>().Where(b => b.started).ToList())
            {
                Call(behaviour, message);
            }
        }

        // Messages are found by name, public or private.
        private static void Call(MonoBehaviour target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, method)] = info;
            }
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Repeat(MonoBehaviour target, string method, float delay, float rate)
        {
            repeats.Add(new Repeating { target = target, method = method, next = Time.clock + delay, rate = rate });
        }

        internal static void Destroy(Object target, float delay) => destroys.Add((target, Time.clock + delay));

        private static void Kill(Object target)
        {
            if (target is GameObject root)
            {
                root.transform.parent?.children.Remove(root.transform);
                foreach (GameObject part in Tree(root))
                {
                    part.destroyed = part.transform.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    objects.Remove(part);
                }
            }
            else if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            original.components.ForEach(c => copy.Attach(c.Copy()));
            original.transform.children.ForEach(child => Copy(child.gameObject, copy.transform));
            return copy;
        }

        // Rigidbodies move by their velocity; each pair of colliders that begins to touch, one of them
        // moving, gets OnCollisionEnter on both sides. A moving box is swept over the whole step.
        private static void Simulate()
        {
            Dictionary<GameObject, Vector3> before = new Dictionary<GameObject, Vector3>();
            foreach (Rigidbody body in Live().OfType<Rigidbody>())
            {
                before[body.gameObject] = body.transform.position;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Live().OfType<Collider>().ToList();
            List<(Vector3, Vector3)> boxes = colliders.Select(c => Box(c, before.GetValueOrDefault(c.gameObject, c.transform.position))).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    bool moving = before.ContainsKey(a.gameObject) || before.ContainsKey(b.gameObject);
                    if (moving && !ReferenceEquals(a.gameObject, b.gameObject) && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            entered.Add((a, b));
                        }
                    }
                }
            }
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Collide(a, b);
                Collide(b, a);
            }
        }

        private static void Collide(Collider self, Collider other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                // The Collision is always passed, so an OnCollisionEnter declared with no
                // parameter, which Unity accepts, throws here instead of running.
                Call(behaviour, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
            }
        }

        internal static (Vector3 min, Vector3 max) Box(Collider collider, Vector3 from)
        {
            Vector3 to = collider.transform.position;
            Vector3 half = collider.size * 0.5f;
            return (Vector3.Min(from, to) - half, Vector3.Max(from, to) + half);
        }

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
                && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }
    }
}
