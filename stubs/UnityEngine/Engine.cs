// The host-side API of the engine stand-in (not part of the engine's own API): the host registers
// scenes and resources, feeds keys, clicks and taps, and runs frames. A frame runs Start, a plain
// physics step with trigger messages, Update, coroutines, due destroys and a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static bool quit;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        internal static string sceneToLoad;
        internal static double clock;
        static int frameCount;
        static readonly List<Routine> coroutines = new List<Routine>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resume;
            public int frame;
        }

        /// <summary>
        /// Takes a host-built object out of the scene, so it stays an asset that only copies enter.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            roots.Remove(root);
            return root;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
        }

        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
            Frame();
        }

        public static void Hold(KeyCode key, float seconds)
        {
            Input.down.Add(key);
            Input.held.Add(key);
            Run(seconds);
            Input.held.Remove(key);
        }

        public static void Click(int button)
        {
            Input.mouseDown.Add(button);
            Frame();
        }

        /// <summary>
        /// A tap reaches the object only while its Image takes raycasts: its EventTrigger's
        /// PointerClick entries run, and its Button's onClick while the button is interactable.
        /// </summary>
        public static void Tap(GameObject target)
        {
            Image image = target.GetComponent<Image>();
            if (image != null && !image.raycastTarget)
            {
                Debug.Log("tap on " + target.name + " ignored: it takes no taps now");
            }
            else
            {
                EventTrigger trigger = target.GetComponent<EventTrigger>();
                if (trigger != null)
                    foreach (EventTrigger.Entry entry in trigger.triggers.ToList())
                        if (entry.eventID == EventTriggerType.PointerClick) entry.callback.Invoke(new BaseEventData());
                Button button = target.GetComponent<Button>();
                if (button != null && button.interactable) button.onClick.Invoke();
            }
            Frame();
        }

        /// <summary>
        /// Destroys every object, kept ones too, and clears time, input and pending work.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            sceneToLoad = null;
            quit = false;
            clock = 0;
            Time.timeScale = 1f;
            Input.down.Clear();
            Input.held.Clear();
            Input.mouseDown.Clear();
        }

        public static List<GameObject> Objects(bool inactiveToo)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToList()) Collect(root, inactiveToo, list);
            return list;
        }

        static void Collect(GameObject go, bool inactiveToo, List<GameObject> list)
        {
            if (!inactiveToo && !go.active) return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, inactiveToo, list);
        }

        // The object and all below it, inactive ones too.
        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, true, tree);
            return tree;
        }

        static List<MonoBehaviour> Behaviours(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().ToList();
        }

        /// <summary>
        /// Sends a message the way the engine does: to each script on the object that has a method of
        /// that name, private or public, with the argument or without it.
        /// </summary>
        internal static void Send(GameObject go, string message, object arg = null)
        {
            foreach (MonoBehaviour mb in Behaviours(go)) Call(mb, message, arg);
        }

        static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            if (!methods.TryGetValue((mb.GetType(), message), out MethodInfo method))
                methods[(mb.GetType(), message)] = method = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || mb.destroyed) return;
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and goes on with the frame.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                foreach (MonoBehaviour mb in Behaviours(g))
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                        Call(mb, "OnEnable");
                    }
        }

        /// <summary>
        /// Copies an object with its children and components; fields that point inside the copied
        /// hierarchy are pointed into the copy.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) field.SetValue(c, mapped);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children.ToList()) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null) return;
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
                foreach (MonoBehaviour mb in Behaviours(g))
                    if (mb.awoken)
                    {
                        Call(mb, "OnDisable");
                        Call(mb, "OnDestroy");
                    }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            if (Step(routine)) coroutines.Add(routine);
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled seconds.
        static bool Step(Routine routine)
        {
            if (routine.owner == null || !routine.steps.MoveNext()) return false;
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.resume = clock + (wait == null ? 0 : wait.seconds);
            routine.frame = frameCount;
            return true;
        }

        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            clock += Time.deltaTime;
            frameCount++;
            List<GameObject> active = Objects(false);
            foreach (GameObject go in active)
                foreach (MonoBehaviour mb in Behaviours(go))
                    if (!mb.started)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
            Physics(active);
            foreach (GameObject go in active)
                foreach (MonoBehaviour mb in Behaviours(go)) Call(mb, "Update");
            foreach (Routine routine in coroutines.ToList())
                if (frameCount > routine.frame && clock >= routine.resume && !Step(routine)) coroutines.Remove(routine);
            foreach ((Object obj, double time) due in destroys.ToList())
                if (due.time <= clock)
                {
                    destroys.Remove(due);
                    DestroyNow(due.obj);
                }
            if (sceneToLoad != null) Load();
            Input.down.Clear();
            Input.mouseDown.Clear();
        }

        /// <summary>
        /// Destroys every object not kept, builds the scene, wakes its objects, then tells every
        /// object that the level was loaded; Start follows on the next frame.
        /// </summary>
        static void Load()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in roots.ToList()) if (!go.kept) DestroyNow(go);
            Application.loadedLevelName = name;
            Debug.Log("[scene] " + name);
            scenes[name]();
            foreach (GameObject go in roots.ToList()) Wake(go);
            foreach (GameObject go in Objects(false)) Send(go, "OnLevelWasLoaded", scenes.Keys.ToList().IndexOf(name));
        }

        /// <summary>
        /// Moves bodies by their velocity, then sends OnTriggerEnter to both objects of each pair of box
        /// colliders that begins to overlap (one of them with a Rigidbody). A collider beside a
        /// ParticleSystem stands for its particles: the other side gets OnParticleCollision instead.
        /// </summary>
        static void Physics(List<GameObject> active)
        {
            foreach (GameObject go in active)
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null) continue;
                go.transform.position = go.transform.position + body.velocity * Time.deltaTime;
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * Time.deltaTime);
            }
            List<BoxCollider> boxes = active.SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!Overlap(a, b) || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)) continue;
                    now.Add((a, b));
                    // A collider turned off by an earlier message of this step sends no more.
                    if (touching.Contains((a, b)) || touching.Contains((b, a)) || !a.enabled || !b.enabled) continue;
                    Touch(a, b);
                    Touch(b, a);
                }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position + a.center - (b.transform.position + b.center);
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
        }

        static void Touch(BoxCollider self, BoxCollider other)
        {
            if (other.GetComponent<ParticleSystem>() != null) Send(self.gameObject, "OnParticleCollision", other.gameObject);
            else if (self.GetComponent<ParticleSystem>() == null) Send(self.gameObject, "OnTriggerEnter", other);
        }
    }
}
