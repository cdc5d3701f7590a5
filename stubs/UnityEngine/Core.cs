// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour, coroutines, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Gone(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool ga = Gone(a), gb = Gone(b);
            return ga || gb ? ga && gb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Gone(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Engine.Copy(original); }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true, prefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            prefab = Engine.makingPrefab > 0;
            comps.Add(new Transform { go = this });
            if (!prefab) Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)comps[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { var p = transform._parent; return active && ((object)p == null || p.gameObject.activeInHierarchy); } }
        internal bool Live { get { return !prefab && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Activating an object awakes its waiting components, but this stub never sends
            // OnEnable or OnDisable, which Unity sends whenever a behaviour becomes active or
            // inactive.
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            bool rect = type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI";
            if (rect && !(transform is RectTransform)) ToRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour && Live && Engine.building == 0) Engine.Awake((MonoBehaviour)c);
            return c;
        }

        // UI objects carry a RectTransform in place of the Transform, as in Unity.
        void ToRect()
        {
            var t = transform;
            var r = new RectTransform { go = this, _parent = t._parent, kids = t.kids, localPosition = t.localPosition };
            comps[0] = r;
            if ((object)t._parent != null) t._parent.kids[t._parent.kids.IndexOf(t)] = r;
            foreach (var k in r.kids) k._parent = r;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return comps.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            var all = new List<T>();
            Engine.Walk(this, g => { if (g.activeInHierarchy) all.AddRange(g.GetComponents<T>()); });
            return all.FirstOrDefault();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool any = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour) any |= Engine.Call(c, methodName, value);
            if (!any) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (var r in Engine.roots.ToArray())
            {
                // This matches the whole name only, while Unity's GameObject.Find reads a name
                // containing '/' as a path down the hierarchy.
                Engine.Walk(r, g => { if ((object)found == null && g.name == name && g.activeInHierarchy) found = g; });
                if ((object)found != null) break;
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return (object)go == null ? null : go.transform; } }
        public override string name { get { return (object)go == null ? "" : go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it runs no callback, while in Unity enabled is a
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition { get; set; }
        /// <summary>
        /// World position is the parent's position plus the local one, with no rotation or scale,
        /// unlike Unity, where a parent's rotation and scale also apply.
        /// </summary>
        public Vector3 position
        {
            get { return (object)_parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = (object)_parent == null ? value : value - _parent.position; }
        }
        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return kids.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var wp = position;
            if ((object)_parent != null) _parent.kids.Remove(this); else Engine.roots.Remove(go);
            _parent = p;
            if ((object)p != null) p.kids.Add(this); else if (!go.prefab) Engine.roots.Add(go);
            if (worldPositionStays) position = wp;
            Engine.AwakeTree(go);
        }

        internal IList Siblings()
        {
            if ((object)_parent != null) return _parent.kids;
            return go.prefab ? new List<GameObject>() : (IList)Engine.roots;
        }

        public Transform GetChild(int index) { return kids[index]; }
        public Transform FindChild(string name) { return Find(name); }
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.kids.FirstOrDefault(k => k.name == part);
                if ((object)t == null) return null;
            }
            return t;
        }
        public void SetSiblingIndex(int index)
        {
            var list = Siblings();
            object me = (object)_parent != null ? (object)this : go;
            list.Remove(me);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), me);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is just localPosition's x and y, while Unity measures anchoredPosition from the
        /// anchors, so the two agree only for some anchor and pivot settings.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;   // what it waits for: null (a frame), WaitForEndOfFrame, WWW, AsyncOperation, Coroutine
        internal int frame;     // the frame it was suspended in
        internal bool done;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
    }

    public static class Time
    {
        /// <summary>
        /// These are public fields that the engine loop advances, while in Unity all of them except
        /// timeScale are read-only properties.
        /// </summary>
        public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// This is Unity's default of 0.02, but it is fixed here, while Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }
}
