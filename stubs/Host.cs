// Stand-in for the Unity player around the scripts: the frame loop, scene loading, object copies
// and messages (Engine), and the host's side of it (Host) that the example and tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances time by this fixed step, scaled by Time.timeScale for deltaTime,
        /// whereas in Unity deltaTime is the measured length of the last frame.
        /// </summary>
        internal const float FrameTime = 1f / 60;
        public static Action[] Scenes;
        public static bool QuitRequested;
        static bool press;
        static bool release;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static void UsePrefsFile(string path) { PlayerPrefs.Load(path); }

        public static void Reset()
        {
            foreach (GameObject go in Engine.roots.ToArray()) Engine.DestroyNow(go);
            Engine.routines.Clear();
            Engine.invokes.Clear();
            Engine.destroys.Clear();
            Engine.later.Clear();
            Engine.pairs.Clear();
            Engine.pendingScene = -1;
            DG.Tweening.TweenRunner.Clear();
            NativeActivity.Reset();
            PlayerPrefs.file = null;
            PlayerPrefs.values.Clear();
            Time.now = Time.real = 0;
            Time.timeScale = 1;
            Input.down = Input.up = Input.held = press = release = QuitRequested = false;
            keys.Clear();
            Input.keys.Clear();
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in Engine.roots.ToArray())
            {
                if (!go.keep) Engine.DestroyNow(go);
            }
            Engine.building = true;
            try
            {
                Scenes[index]();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject go in Engine.roots.ToArray()) Engine.Activate(go);
        }

        public static void Press() { press = true; }
        public static void Release() { release = true; }
        public static void Key(KeyCode key) { keys.Add(key); }
        internal static void Later(Action a) { Engine.later.Add(a); }

        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        // Active scene objects in hierarchy order.
        public static List<GameObject> Active() { return Engine.Active(); }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours()) Engine.Call(mb, "OnApplicationPause", new object[] { paused });
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
        }

        public static void Frame()
        {
            Engine.frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.real += FrameTime;
            Action[] answers = Engine.later.ToArray();
            Engine.later.Clear();
            foreach (Action a in answers) Engine.Guard(a);

            Input.down = press;
            Input.up = release;
            if (press) Input.held = true;
            if (release) Input.held = false;
            press = release = false;
            Input.keys = keys;
            keys = new HashSet<KeyCode>();

            // Triggers are tested once per frame, before Start and Update, and only between circle
            // colliders, with no Rigidbody2D required; Unity sends trigger messages from its
            // fixed-timestep physics step and needs a Rigidbody2D on one of the pair.
            Engine.Triggers();
            List<MonoBehaviour> all = Engine.Behaviours();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Engine.Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Engine.Call(mb, "Update", null);
            }
            foreach (Coroutine co in Engine.routines.ToArray())
            {
                if (co.dead || !co.Ready) continue;
                if (!co.Advance())
                {
                    co.dead = true;
                    Engine.routines.Remove(co);
                }
            }
            foreach (Engine.Invocation i in Engine.invokes.ToArray())
            {
                if (i.owner.destroyed || Time.now + 1e-6 < i.due || !Engine.invokes.Contains(i)) continue;
                if (i.rate < 0) Engine.invokes.Remove(i);
                else i.due += Math.Max(i.rate, FrameTime);
                Engine.Call(i.owner, i.method, null);
            }
            DG.Tweening.TweenRunner.Step(Time.deltaTime);
            foreach (var d in Engine.destroys.ToArray())
            {
                if (d.Item2 > Time.now + 1e-6) continue;
                Engine.destroys.Remove(d);
                Engine.DestroyNow(d.Item1);
            }
            if (Engine.pendingScene >= 0)
            {
                int i = Engine.pendingScene;
                Engine.pendingScene = -1;
                LoadScene(i);
            }
        }
    }

    internal static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
        internal static List<Action> later = new List<Action>();
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> pairs = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        internal static bool building;
        internal static long frame;
        internal static int pendingScene = -1;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static List<GameObject> Active()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray())
            {
                if (go.activeInHierarchy) Collect(go.transform, list);
            }
            return list;
        }

        // Below an active object, its own flag tells whether a child is active.
        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children)
            {
                if (c.gameObject.activeSelf) Collect(c, list);
            }
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Active())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) list.Add(mb);
                }
            }
            return list;
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1) m = mi;
                }
            }
            return methods[(type, name)] = m;
        }

        // Calls a message by name, as Unity does; false when the script has no such method.
        internal static bool Call(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return false;
            if (m.GetParameters().Length == 0) args = null;
            Guard(() =>
            {
                try
                {
                    m.Invoke(mb, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            });
            return true;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled) Call(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable", null);
                }
            }
            foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
        }

        /// <summary>
        /// This method only stops coroutines, while Unity also sends OnDisable to each enabled
        /// script on an object that becomes inactive.
        /// </summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform t in go.transform.children.ToArray()) Deactivated(t.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) destroys.Add(Tuple.Create(obj, Time.now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c && !(obj is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.Detach();
            Kill(go);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the scripts here, where Unity sends OnDestroy
        /// to destroyed scripts whose object had been active.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                }
            }
            foreach (Transform t in go.transform.children) Kill(t.gameObject);
        }

        // A deep copy of the original's hierarchy; fields pointing inside it are pointed at the copies.
        internal static T Instantiate<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform)) Remap(c, map);
            }
            roots.Add(copy);
            if (place != null) place(copy.transform);
            Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = (GameObject)src.Clone();
            go.components = new List<Component>();
            go.prefab = go.keep = false;
            map[src] = go;
            foreach (Component c in src.components)
            {
                var cc = (Component)c.Clone();
                cc.gameObject = go;
                if (cc is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(cc);
                map[c] = cc;
            }
            Transform t = go.transform;
            t.m_parent = parent;
            t.children = new List<Transform>();
            foreach (Transform child in src.transform.children) t.children.Add(Copy(child.gameObject, t, map).transform);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                }
            }
        }

        // 2D triggers between circle colliders: enter when an overlap begins, exit when it ends.
        internal static void Triggers()
        {
            var cols = new List<CircleCollider2D>();
            foreach (GameObject go in Active())
            {
                foreach (Component c in go.components)
                {
                    if (c is CircleCollider2D cc && cc.enabled) cols.Add(cc);
                }
            }
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Vector3 a = cols[i].transform.position;
                    Vector3 b = cols[j].transform.position;
                    float dx = a.x - b.x, dy = a.y - b.y;
                    float r = cols[i].WorldRadius + cols[j].WorldRadius;
                    if (dx * dx + dy * dy < r * r) now.Add((cols[i], cols[j]));
                }
            }
            foreach (var p in now)
            {
                if (!pairs.Contains(p) && !pairs.Contains((p.Item2, p.Item1))) Touch(p, "OnTriggerEnter2D");
            }
            foreach (var p in pairs)
            {
                if (now.Contains(p) || now.Contains((p.Item2, p.Item1))) continue;
                // A pair whose collider was disabled or deactivated gets no exit message here,
                // while Unity's 2D physics by default sends OnTriggerExit2D in that case.
                if (cols.Contains(p.Item1) && cols.Contains(p.Item2)) Touch(p, "OnTriggerExit2D");
            }
            pairs = now;
        }

        static void Touch((CircleCollider2D, CircleCollider2D) p, string message)
        {
            foreach (Component c in p.Item1.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb) Call(mb, message, new object[] { p.Item2 });
            }
            foreach (Component c in p.Item2.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb) Call(mb, message, new object[] { p.Item1 });
            }
        }
    }
}
