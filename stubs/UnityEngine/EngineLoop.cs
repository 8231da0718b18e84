// The host's part of the engine stand-in (not Unity API): it steps frames, feeds Input, runs the
// scripts' messages, coroutines and trigger contacts, clones objects, and resets everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool tapNext;
        static KeyCode keyNext;
        static int frame;

        /// <summary>Makes Input report a tap (mouse button 0) in the next frame.</summary>
        public static void Tap()
        {
            tapNext = true;
        }

        /// <summary>Makes Input report the key going down in the next frame.</summary>
        public static void Press(KeyCode key)
        {
            keyNext = key;
        }

        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds / Time.fixedDeltaTime));
        }

        /// <summary>Steps until done holds, at most maxSeconds of game time; says whether it held.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            for (int i = (int)Math.Round(maxSeconds / Time.fixedDeltaTime); i > 0 && !done(); i--)
                Step();
            return done();
        }

        /// <summary>One frame: Start, FixedUpdate, trigger contacts, Update, coroutines.</summary>
        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                frame++;
                // Every frame is exactly fixedDeltaTime long and runs FixedUpdate once, unlike
                // Unity, where frame length varies and FixedUpdate can run zero or several times
                // per frame.
                Time.now = Math.Round(Time.now + Time.fixedDeltaTime, 6);
                Input.mouseDown = tapNext;
                Input.keyDown = keyNext;
                tapNext = false;
                keyNext = KeyCode.None;
                foreach (MonoBehaviour mb in Running())
                    if (!mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        if (Send(mb, "Start", null) is IEnumerator routine)
                            mb.StartCoroutine(routine);
                    }
                Broadcast("FixedUpdate");
                Triggers();
                Broadcast("Update");
                foreach (Coroutine co in coroutines.ToArray())
                    if (!co.done && co.steppedFrame < frame && (co.waitFor == null ? Time.now >= co.resumeAt : co.waitFor.done))
                        Advance(co);
                coroutines.RemoveAll(co => co.done);
            }
            Input.mouseDown = false;
            Input.keyDown = KeyCode.None;
        }

        /// <summary>
        /// A new play session: no objects, no saved prefs, time 0, and the scripts' static fields
        /// (singletons, events) cleared as a fresh load would leave them.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            Physics2D.ignored.Clear();
            PlayerPrefs.ints.Clear();
            Application.openedURLs.Clear();
            Application.runInBackground = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Screen.orientation = ScreenOrientation.Portrait;
            Display.displays = new[] { new Display() };
            AudioListener.volume = 1;
            Random.InitState(0);
            Time.now = 0;
            frame = 0;
            tapNext = false;
            keyNext = KeyCode.None;
            Tapdaq.AdManager.Reset();
            I2.Loc.LocalizationManager.Reset();
            NPBinding.Reset();
            Store.Reset();
            Leaderboard.Reset();
            string stubs = typeof(EngineLoop).Assembly.GetName().Name;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.GetReferencedAssemblies().Any(n => n.Name == stubs))
                    foreach (Type t in a.GetTypes())
                        if (!t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute)))
                            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                                if (!f.IsLiteral && !f.IsInitOnly)
                                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (mb.started && mb.isActiveAndEnabled)
                    Send(mb, message, null);
        }

        /// <summary>Pairs of enabled box colliders whose boxes start to overlap get OnTriggerEnter2D both ways.</summary>
        static void Triggers()
        {
            // Any two overlapping enabled BoxCollider2D on different objects get OnTriggerEnter2D.
            // Unity sends it only when one of the two is a trigger and one has a Rigidbody2D.
            // Other collider shapes are never tested here, and no OnTriggerStay2D or
            // OnTriggerExit2D is sent.
            BoxCollider2D[] colliders = objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || Physics2D.ignored.Contains((a, b)) || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !a.enabled || !b.enabled)
                        continue;
                    foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Send(mb, "OnTriggerEnter2D", b);
                    foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Send(mb, "OnTriggerEnter2D", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            Vector3 sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            // Boxes are compared axis-aligned around the transform position, so rotation and
            // collider offset are ignored, unlike Unity.
            return Math.Abs(pa.x - pb.x) * 2 < Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)
                && Math.Abs(pa.y - pb.y) * 2 < Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y);
        }

        /// <summary>Calls the script's method of that name (private ones too) if it has one.</summary>
        internal static object Send(MonoBehaviour mb, string message, object arg)
        {
            Type type = mb.GetType();
            MethodInfo m;
            if (!methods.TryGetValue((type, message), out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
                if (mb.enabled && mb.gameObject.activeInHierarchy)
                    Send(mb, "OnEnable", null);
            }
            else if (c is MonoBehaviour again && again.enabled)
                Send(again, "OnEnable", null);
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (go.activeInHierarchy)
                        Wake(c);
        }

        /// <summary>Stops the coroutines of every object that has just gone inactive.</summary>
        internal static void Deactivate(GameObject root)
        {
            HashSet<GameObject> gone = new HashSet<GameObject>(Tree(root));
            foreach (Coroutine co in coroutines)
                if (gone.Contains(co.owner.gameObject))
                    co.done = true;
        }

        /// <summary>The object, then depth first its children that are active themselves.</summary>
        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject go in Tree(child.gameObject))
                        yield return go;
        }

        internal static void Advance(Coroutine co)
        {
            co.steppedFrame = frame;
            co.waitFor = null;
            co.resumeAt = 0;
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            if (current is WaitForSeconds wait)
                co.resumeAt = Time.now + wait.seconds - 1e-6;
            else if (current is Coroutine inner)
                co.waitFor = inner;
        }

        internal static IEnumerable<Component> Components(Type type, bool includeInactive)
        {
            return objects.Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components).Where(type.IsInstanceOfType);
        }

        internal static Object[] ToArray(Type type, IEnumerable<Component> found)
        {
            Component[] list = found.ToArray();
            Object[] array = (Object[])Array.CreateInstance(type, list.Length);
            Array.Copy(list, array, list.Length);
            return array;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
                pairs.Add(new[] { c, copy });
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, pairs);
                childClone.transform.SetParent(clone.transform, false);
                childClone.active = child.gameObject.activeSelf;
            }
            return clone;
        }

        /// <summary>Copies the fields Unity would serialize: public or [SerializeField], no delegates.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        continue;
                    object value = f.GetValue(from);
                    if (value is Object o)
                        value = Remap(o, map);
                    else if (value is Array array)
                    {
                        // Arrays are copied shallowly, so elements that are not Unity Objects are
                        // shared between original and clone, where Unity's Instantiate copies
                        // serializable elements.
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object item)
                                copy.SetValue(Remap(item, map), i);
                        value = copy;
                    }
                    else if (value is IList list && f.FieldType.IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                            copy.Add(item is Object uo ? Remap(uo, map) : item);
                        value = copy;
                    }
                    else if (value != null && !f.FieldType.IsValueType && !(value is string))
                        continue;
                    f.SetValue(to, value);
                }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object mapped;
            return map.TryGetValue(o, out mapped) ? mapped : o;
        }
    }
}
