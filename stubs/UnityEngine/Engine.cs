// Stand-in for the Unity engine: the player loop (lifecycle, coroutines, Instantiate, Destroy) and the host side (UnityEngine.Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static int building, makingPrefab;
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<AsyncOperation> ops = new List<AsyncOperation>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Func<GameObject>> makers = new Dictionary<string, Func<GameObject>>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static float fixedAcc;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static void Walk(GameObject g, Action<GameObject> f)
        {
            f(g);
            foreach (var k in g.transform.kids.ToArray()) Walk(k.go, f);
        }

        // Calls the most-derived method of that name (any visibility); false when there is none.
        internal static bool Call(Component c, string name, object arg = null)
        {
            var t = c.GetType();
            MethodInfo m;
            if (!methods.TryGetValue((t, name), out m))
            {
                for (var k = t; k != null && m == null; k = k.BaseType)
                    m = k.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                methods[(t, name)] = m;
            }
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException, t.Name + "." + name); }
            return true;
        }

        internal static void Report(Exception e, string where)
        {
            string s = "[engine] exception in " + where + ": " + e;
            Host.errors.Add(s);
            Console.Out.WriteLine(s);
        }

        internal static void Awake(MonoBehaviour m)
        {
            m.awoken = true;
            Call(m, "Awake");
        }

        // Awakes the components that wait for it, root first, once the object is live.
        internal static void AwakeTree(GameObject g)
        {
            if (building > 0 || !g.Live) return;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour && !((MonoBehaviour)c).awoken && !c.destroyed && g.Live) Awake((MonoBehaviour)c);
            foreach (var k in g.transform.kids.ToArray()) AwakeTree(k.go);
        }

        internal static void BuildScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Debug.Log("[engine] no scene named " + name); return; }
            // The scene is built at once and awoken before the call returns, and objects already
            // present stay. Unity's LoadScene in single mode completes in a later frame and
            // unloads the current scene's objects.
            building++;
            try { build(); } finally { building--; }
            foreach (var r in roots.ToArray()) AwakeTree(r);
        }

        internal static Object Load(string path, Type type)
        {
            Object a;
            if (assets.TryGetValue(path, out a) && (type == null || type.IsInstanceOfType(a))) return a;
            Func<GameObject> make;
            // With no maker registered, a Sprite or AudioClip still comes back as a fresh empty
            // asset, where Unity's Resources.Load gives null for a path with nothing there.
            if (makers.TryGetValue(path, out make))
            {
                makingPrefab++;
                try { a = make(); } finally { makingPrefab--; }
            }
            else if (type == typeof(Sprite)) a = new Sprite();
            else if (type == typeof(AudioClip)) a = new AudioClip();
            else { Debug.Log("[engine] Resources.Load: nothing at " + path); return null; }
            if (!(a is GameObject)) a.name = path.Substring(path.LastIndexOf('/') + 1);
            return assets[path] = a;
        }

        // Instantiate: copies the tree; the copies' references into the tree point at the copies.
        internal static Object Copy(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.go;
            if ((object)g == null) { var a = o.ShallowCopy(); a.name = o.name + "(Clone)"; return a; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyGO(g, null, map);
            root.name = g.name + "(Clone)";
            root.transform.localPosition = g.transform.position;
            foreach (var c in map.Values.OfType<Component>().ToArray()) Fix(c, map);
            AwakeTree(root);
            return (Object)map[o];
        }

        static GameObject CopyGO(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            var n = new GameObject(g.name) { active = g.active };
            var rt = g.transform as RectTransform;
            if (rt != null) ((RectTransform)n.AddComponent(typeof(RectTransform))).sizeDelta = rt.sizeDelta;
            n.transform.localPosition = g.transform.localPosition;
            if ((object)parent != null) { roots.Remove(n); n.transform._parent = parent; parent.kids.Add(n.transform); }
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (var c in g.comps.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                foreach (var f in Fields(c.GetType())) f.SetValue(k, f.GetValue(c));
                k.go = n;
                n.comps.Add(k);
                map[c] = k;
            }
            foreach (var t in g.transform.kids.ToArray()) CopyGO(t.go, n.transform, map);
            return n;
        }

        // The fields a copy takes over, like Unity's serialized ones: a script's public fields, an engine
        // component's state; values, strings, objects and arrays of them. The rest keep their initial values.
        static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] fs;
            if (fields.TryGetValue(t, out fs)) return fs;
            var l = new List<FieldInfo>();
            for (var k = t; k != typeof(Component); k = k.BaseType)
                foreach (var f in k.GetFields(All))
                {
                    var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    bool engine = k.Namespace != null && k.Namespace.StartsWith("UnityEngine");
                    // Private fields marked SerializeField, lists and nested serializable classes
                    // are not carried over, though Unity's Instantiate copies all of them.
                    if ((engine ? k != typeof(MonoBehaviour) : f.IsPublic && !f.IsNotSerialized) && !f.IsInitOnly
                        && (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)))
                        l.Add(f);
                }
            return fields[t] = l.ToArray();
        }

        static void Fix(Component c, Dictionary<object, object> map)
        {
            object n;
            foreach (var f in Fields(c.GetType()))
            {
                var v = f.GetValue(c);
                if (v is Array && !(v is Object) && v.GetType().GetElementType().IsClass)
                {
                    var a = (Array)((Array)v).Clone();
                    for (int i = 0; i < a.Length; i++) if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out n)) a.SetValue(n, i);
                    f.SetValue(c, a);
                }
                else if (v is Object && map.TryGetValue(v, out n)) f.SetValue(c, n);
            }
        }

        internal static void Destroy(Object o)
        {
            if ((object)o != null && !o.destroyed && !toDestroy.Any(x => ReferenceEquals(x, o))) toDestroy.Add(o);
        }

        static void Kill(Object o)
        {
            if (o.destroyed || o is Transform) return;
            var g = o as GameObject;
            var c = o as Component;
            if ((object)g != null)
            {
                var all = new List<GameObject>();
                Walk(g, all.Add);
                foreach (var x in all)
                    foreach (var m in x.comps.OfType<MonoBehaviour>().ToArray()) if (m.awoken) Call(m, "OnDestroy");
                if ((object)g.transform._parent != null) g.transform._parent.kids.Remove(g.transform); else roots.Remove(g);
                foreach (var x in all) { x.destroyed = true; foreach (var k in x.comps) k.destroyed = true; }
            }
            else if ((object)c != null)
            {
                var m = c as MonoBehaviour;
                if ((object)m != null && m.awoken) Call(m, "OnDestroy");
                if ((object)c.go != null) c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var l = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in l) Kill(o);
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(e);
            Step(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var e = c.stack.Peek();
                try
                {
                    if (!e.MoveNext()) { c.stack.Pop(); continue; }
                }
                catch (Exception x) { Report(x, "coroutine of " + c.owner.GetType().Name); break; }
                if (e.Current is IEnumerator) { c.stack.Push((IEnumerator)e.Current); continue; }
                c.wait = e.Current;
                c.frame = Time.frameCount;
                return;
            }
            c.done = true;
            routines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            var w = c.wait;
            // Any other yielded value resumes the coroutine on the next frame, so a yield that
            // waits for time in Unity lasts one frame here.
            if (c.frame >= Time.frameCount || w is WaitForEndOfFrame) return false;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in routines.ToArray())
            {
                if (!routines.Contains(c)) continue;
                var m = c.owner;
                if (m.destroyed || ((object)m.go != null && !m.go.Live)) { routines.Remove(c); continue; }
                if (ready(c)) Step(c);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            Action<GameObject> add = null;
            add = g =>
            {
                if (!g.active) return;
                foreach (var c in g.comps) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) l.Add((MonoBehaviour)c);
                foreach (var k in g.transform.kids.ToArray()) add(k.go);
            };
            foreach (var r in roots.ToArray()) add(r);
            return l;
        }

        static bool Runs(MonoBehaviour m) { return m.enabled && !m.destroyed && m.go.Live; }

        internal static void Frame()
        {
            // Every frame is 1/60 s of simulated time, so deltaTime and realtimeSinceStartup never
            // follow the wall clock as they do in Unity.
            const float dt = 1 / 60f;
            Time.frameCount++;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var op in ops.ToArray()) op.Tick();
            Social.Answer();
            fixedAcc += Time.deltaTime;
            // With 1/60 s frames the sum runs 0.0167 (no step), then 0.0333, 0.03, 0.0267, 0.0233
            // and 0.02 (one step each), so five 0.02 s steps in six frames, or 50 a second. The
            // 1e-5 slack lets the sixth frame through even when float addition leaves it a hair
            // under 0.02.
            while (fixedAcc >= 0.02f - 1e-5f)
            {
                fixedAcc -= 0.02f;
                foreach (var m in Behaviours()) if (m.started && Runs(m)) Call(m, "FixedUpdate");
                Physics2D.Step();
            }
            var ms = Behaviours();
            // Start runs after this frame's fixed steps, so a new behaviour's first FixedUpdate
            // comes in a later frame, while Unity calls Start before the first FixedUpdate.
            foreach (var m in ms) if (!m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
            foreach (var m in ms) if (m.started && Runs(m)) Call(m, "Update");
            Resume(Ready);
            foreach (var m in Behaviours()) if (m.started && Runs(m)) Call(m, "LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            FlushDestroys();
        }

        internal static void Reset()
        {
            foreach (var r in roots.ToArray()) Destroy(r);
            FlushDestroys();
            roots.Clear();
            routines.Clear();
            ops.Clear();
            scenes.Clear();
            makers.Clear();
            assets.Clear();
            building = makingPrefab = 0;
            fixedAcc = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            AudioListener.pause = false;
            Physics2D.contacts.Clear();
            PlayerPrefs.values = null;
            Social.Reset();
            Host.errors.Clear();
        }
    }

    public static class Host
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        public static List<string> errors = new List<string>();   // exceptions the engine caught in scripts

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> make) { Engine.makers[path] = make; }
        public static void LoadScene(string name) { Engine.BuildScene(name); }
        public static void Frame() { Engine.Frame(); }
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Frame();
        }

        public static bool Click(string name)
        {
            var g = GameObject.Find(name);
            if ((object)g == null) { Console.Out.WriteLine("[host] click " + name + ": no such active object"); return false; }
            var b = g.GetComponent<UI.Button>();
            if ((object)b != null)
            {
                if (b.interactable) Guard(b.onClick.Invoke, name);
                else Console.Out.WriteLine("[host] click " + name + ": the button is not interactable");
                return b.interactable;
            }
            var t = g.GetComponent<UI.Toggle>();
            if ((object)t != null) { Guard(() => t.isOn = !t.isOn, name); return true; }
            // No pointer-up, enter or exit is ever sent, unlike Unity's event system. A Button or
            // Toggle takes the click directly, with no pointer events at all.
            var e = new EventSystems.PointerEventData { rawPointerPress = g };
            var down = Handler<EventSystems.IPointerDownHandler>(g);
            if (down != null) Guard(() => down.OnPointerDown(e), name);
            var h = Handler<EventSystems.IPointerClickHandler>(g);
            if (h != null) { e.pointerPress = ((Component)h).gameObject; Guard(() => h.OnPointerClick(e), name); return true; }
            Console.Out.WriteLine("[host] click " + name + ": nothing took it");
            return false;
        }

        // The event system logs a handler's exception and goes on.
        static void Guard(Action a, string name)
        {
            try { a(); } catch (Exception x) { Engine.Report(x, "click on " + name); }
        }

        // The nearest handler on the object or its parents, as the event system finds it.
        static T Handler<T>(GameObject g) where T : class
        {
            for (var p = g.transform; (object)p != null; p = p._parent)
            {
                var h = p.gameObject.GetComponent<T>();
                if (h != null) return h;
            }
            return null;
        }

        public static string Look()
        {
            var sb = new StringBuilder();
            Action<GameObject, int> add = null;
            add = (g, depth) =>
            {
                // Blank art (the unnamed belt tiles) is not shown.
                if (!g.active || g.name == "New Game Object") return;
                sb.Append(' ', depth * 2).Append(g.name);
                var text = g.GetComponent<UI.Text>();
                if ((object)text != null) sb.Append(" \"").Append(text.text).Append('"');
                var an = g.GetComponent<Animator>();
                if ((object)an != null && an.state != null) sb.Append(" [").Append(an.state).Append(']');
                foreach (var a in g.GetComponents<AudioSource>().Where(a => a.loop && a.playing && (object)a.clip != null))
                    sb.Append(" (music ").Append(a.clip.name).Append(AudioListener.pause ? ", paused)" : ")");
                sb.AppendLine();
                foreach (var k in g.transform.kids.ToArray()) add(k.go, depth + 1);
            };
            foreach (var r in Engine.roots.ToArray()) add(r, 0);
            return sb.ToString();
        }

        public static void Reset() { Engine.Reset(); }
    }
}
