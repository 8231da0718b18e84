// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Resources and coroutines. Not the engine: a plain replacement
// that keeps the scene in memory and runs the scripts' messages; EngineLoop steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineLoop.Components(type, false))
                return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineLoop.ToArray(type, EngineLoop.Components(type, false));
        }

        /// <summary>
        /// Clones the object (or the component's object) with its children, copying serialized
        /// fields and pointing references into the original hierarchy at the clone's counterparts.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject clone = EngineLoop.CloneTree(source, map, pairs);
            foreach (Component[] pair in pairs)
                EngineLoop.CopyFields(pair[0], pair[1], map);
            clone.name = source.name + "(Clone)";
            clone.SetActive(source.activeSelf);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            EngineLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                EngineLoop.Activate(this);
            else if (was && !activeInHierarchy)
                EngineLoop.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
                EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        /// <summary>The object itself always, then its children that are active themselves.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.Tree(this))
                foreach (Component c in go.components)
                    if (c is T t)
                        found.Add(t);
            return found.ToArray();
        }

        /// <summary>
        /// Compares the whole name only; Unity also accepts a hierarchy path of names joined by
        /// slashes, which here matches only an object that bears that exact string as its name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                    EngineLoop.Send(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it runs no OnEnable or OnDisable, unlike Unity, whose enabled
        /// property sends those messages to a MonoBehaviour on an active object.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once to its first yield; later steps run each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            EngineLoop.Advance(co);
            return co;
        }

        /// <summary>Stops this behaviour's coroutines made by the iterator method of that name.</summary>
        public void StopCoroutine(string methodName)
        {
            // Matches every coroutine of this behaviour whose routine type names the method
            // between '<' and '>', however it was started; Unity's string overload stops only
            // coroutines started by StartCoroutine with that name string.
            foreach (Coroutine co in EngineLoop.coroutines)
                if (co.owner == this && co.method == methodName)
                    co.done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public static class Resources
    {
        /// <summary>Every object of the type, inactive ones too.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return EngineLoop.ToArray(type, EngineLoop.Components(type, true));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string method;
        internal bool done;
        internal int steppedFrame;
        internal double resumeAt;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            string type = routine.GetType().Name;
            int end = type.IndexOf('>');
            method = type.StartsWith("<") && end > 0 ? type.Substring(1, end - 1) : type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
