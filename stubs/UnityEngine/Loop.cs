// Headless stand-in for the Unity engine: the object registry, event functions, coroutines and the frame loop,
// plus the environment statics (Time, Screen, Cursor, Application, Debug, QualitySettings, SystemInfo).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a headless frame loop in place of Unity's player. GameObjects, behaviours, pending
    /// destroys and coroutines are kept in static lists, and event functions are found by
    /// reflection and cached per type. Frame advances a simulated clock, then runs Start, Update,
    /// coroutines, LateUpdate, camera placement and rendering, the OnGUI passes and due destroys,
    /// in that order.
    /// </summary>
    internal static class Engine
    {
        /// <summary>
        /// FixedUpdate and any other event function not listed here is never called by this stub,
        /// whereas Unity calls FixedUpdate on its physics timestep.
        /// </summary>
        enum Magic { Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy }

        static readonly string[] MagicNames = Enum.GetNames(typeof(Magic));
        static readonly Dictionary<Type, MethodInfo[]> magicCache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<Type, int> orderCache = new Dictionary<Type, int>();
        static readonly HashSet<string> reported = new HashSet<string>();

        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static List<Coroutine> coroutines = new List<Coroutine>();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) { yield return g; continue; }
                foreach (Component c in go.components.ToArray())
                    if (c is T t && !c.destroyed) yield return t;
            }
        }

        // ---------------------------------------------------------------- components and lifecycle

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(req.type) == null) AddComponent(go, req.type);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) SwapToRect(go);
                return go.transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                Sync(mb);
            }
            return c;
        }

        static void SwapToRect(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform
            {
                localPos = old.localPos, localRot = old.localRot, localScl = old.localScl,
                parentTr = old.parentTr, children = old.children,
            };
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            foreach (Transform ch in rt.children) ch.parentTr = rt;
            go.SetTransform(rt);
            old.destroyed = true;
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable in line with its enabled and active state.</summary>
        static void Sync(MonoBehaviour b)
        {
            if (b.destroyed || b.go == null) return;
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, Magic.Awake);
                active = !b.destroyed && b.go.activeInHierarchy;
            }
            bool want = active && b.enabled;
            if (want && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Call(b, Magic.OnEnable);
            }
            else if (!want && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Call(b, Magic.OnDisable);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb) Sync(mb);
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (MonoBehaviour b in go.transform.AllInChildren<MonoBehaviour>(true))
                Sync(b);
        }

        static MethodInfo[] MagicOf(Type t)
        {
            if (magicCache.TryGetValue(t, out MethodInfo[] found)) return found;
            var arr = new MethodInfo[MagicNames.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                {
                    MethodInfo mi = k.GetMethod(MagicNames[i],
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                    if (mi != null) { arr[i] = mi; break; }
                }
            }
            magicCache[t] = arr;
            return arr;
        }

        static void Call(MonoBehaviour b, Magic m)
        {
            MethodInfo mi = MagicOf(b.GetType())[(int)m];
            if (mi == null) return;
            try
            {
                // A Start declared as IEnumerator returns an iterator that is dropped here, so its
                // body never runs, whereas Unity runs such a Start as a coroutine.
                mi.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(b.GetType().Name + "." + m, e.InnerException ?? e);
            }
        }

        internal static void Report(string where, Exception e)
        {
            // Like the player log: every distinct failure is written once, repeats are counted silently.
            string key = where + "|" + e.GetType().Name + "|" + e.Message;
            if (reported.Add(key))
                Console.Error.WriteLine("[Unity] " + e.GetType().Name + " in " + where + ": " + e.Message + "\n" + e.StackTrace);
        }

        static int OrderOf(Type t)
        {
            if (!orderCache.TryGetValue(t, out int o))
            {
                var a = (DefaultExecutionOrder)t.GetCustomAttribute(typeof(DefaultExecutionOrder), true);
                o = a?.order ?? 0;
                orderCache[t] = o;
            }
            return o;
        }

        static List<MonoBehaviour> Ordered()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.OrderBy(b => OrderOf(b.GetType())).ToList();
        }

        static bool Runs(MonoBehaviour b) =>
            !b.destroyed && b.onEnableCalled && b.enabled && b.go != null && b.go.activeInHierarchy;

        // ---------------------------------------------------------------- destroy and instantiate

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            pendingDestroy.Add((obj, t > 0f ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.transform.AllInChildren<MonoBehaviour>(true);
                foreach (MonoBehaviour b in all)
                    if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, Magic.OnDisable); }
                foreach (MonoBehaviour b in all)
                    if (b.awoken && !b.destroyed) Call(b, Magic.OnDestroy);
                MarkDestroyed(go.transform);
                go.transform.parentTr?.children.Remove(go.transform);
                go.transform.parentTr = null;
            }
            else if (obj is Transform tr)
            {
                // Destroying a Transform destroys its whole GameObject in this stub, whereas Unity
                // refuses and logs an error instead.
                DestroyNow(tr.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, Magic.OnDisable); }
                    if (b.awoken) Call(b, Magic.OnDestroy);
                }
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(Transform t)
        {
            foreach (Transform ch in t.children.ToArray()) MarkDestroyed(ch);
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            t.gameObject.destroyed = true;
            objects.Remove(t.gameObject);
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object o = original.CloneObject();
                o.name = original.name + "(Clone)";
                return (T)o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, parent, map);
            clone.name = srcGo.name + "(Clone)";
            if (worldSpace || parent == null)
            {
                clone.transform.position = srcGo.transform.position;
                clone.transform.rotation = srcGo.transform.rotation;
            }
            foreach (Object o in map.Values)
                if (o is MonoBehaviour mb) Remap(mb, map);
            SyncTree(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer };
            go.activeSelfState = src.activeSelfState;
            map[src] = go;
            var t = (Transform)src.transform.CloneObject();
            t.children = new List<Transform>();
            t.parentTr = parent;
            parent?.children.Add(t);
            go.SetTransform(t);
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)c.CloneObject();
                nc.go = go;
                if (nc is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = mb.onEnableCalled = false;
                    behaviours.Add(mb);
                }
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform ch in src.transform.children.ToArray())
                CloneTree(ch.gameObject, t, map);
            return go;
        }

        static void Remap(MonoBehaviour mb, Dictionary<Object, Object> map)
        {
            for (Type k = mb.GetType(); k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields that hold one Object directly are remapped, so references inside
                    // arrays or lists still point at the source hierarchy, whereas Unity remaps
                    // those too.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (f.GetValue(mb) is Object v && map.TryGetValue(v, out Object nv)) f.SetValue(mb, nv);
                }
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            // Nothing resumes in the frame it yielded in.
            if (co.yieldFrame >= Time.frameCount) return false;
            if (co.waitOp != null) return co.waitOp.isDone;
            if (co.waitCo != null) return co.waitCo.done;
            return Time.time >= co.resumeAt;
        }

        static void Step(Coroutine co)
        {
            co.waitOp = null;
            co.waitCo = null;
            co.resumeAt = float.MinValue;
            co.yieldFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(co.owner.GetType().Name + " coroutine", e);
                    co.done = true;
                    return;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        co.resumeAt = Time.time + w.seconds;
                        break;
                    case AsyncOperation op:
                        co.waitOp = op;
                        break;
                    case Coroutine other:
                        co.waitCo = other;
                        break;
                }
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || co.owner.go == null || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------------------------------------------------------------- the frame

        internal static void Frame()
        {
            Time.Advance();
            InputSystem.InputState.BeginFrame();

            List<MonoBehaviour> list = Ordered();
            foreach (MonoBehaviour b in list)
                if (Runs(b) && !b.started) { b.started = true; Call(b, Magic.Start); }
            foreach (MonoBehaviour b in list)
                if (Runs(b) && b.started) Call(b, Magic.Update);
            RunCoroutines();
            list = Ordered();
            foreach (MonoBehaviour b in list)
                if (Runs(b) && b.started) Call(b, Magic.LateUpdate);

            Unity.Cinemachine.CinemachineCamera.PlaceMainCamera();
            Camera.RenderAll();

            list = Ordered();
            GUIRec.RunPasses(() =>
            {
                foreach (MonoBehaviour b in list)
                    if (Runs(b) && b.started) { GUIRec.BeginCall(); Call(b, Magic.OnGUI); }
            });

            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.at <= Time.time)
                {
                    pendingDestroy.Remove(p);
                    DestroyNow(p.obj);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            pendingDestroy = new List<(Object, float)>();
            coroutines = new List<Coroutine>();
            reported.Clear();
            // A new process starts at the default quality level with no frame cap.
            QualitySettings.SetQualityLevel(3, true);
            Application.targetFrameRate = -1;
        }
    }

    public static class Time
    {
        static float scale = 1f;
        /// <summary>
        /// Every frame advances by a fixed 1/60 s, scaled by timeScale for time and deltaTime,
        /// whereas Unity measures the real length of each frame.
        /// </summary>
        static float time_, unscaled, delta = 1f / 60f;
        static int frames;

        internal static float FixedDelta { get => delta; set => delta = value; }

        public static float time => time_;
        public static float unscaledTime => unscaled;
        public static float deltaTime => delta * scale;
        public static float unscaledDeltaTime => delta;
        public static int frameCount => frames;
        /// <summary>Follows the simulated frames, so runs are repeatable.</summary>
        public static float realtimeSinceStartup => unscaled;
        public static float timeSinceLevelLoad => time_;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance()
        {
            frames++;
            time_ += delta * scale;
            unscaled += delta;
        }

        /// <summary>
        /// Like a new scene in the same run: the clock goes on, because the game's static fields (timers among them)
        /// outlive the scene.
        /// </summary>
        internal static void Reset()
        {
            scale = 1f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always reported as 1920 by 1080 with the whole area safe, whereas Unity
        /// reports the real display or window.
        /// </summary>
        internal static int w = 1920, h = 1080;

        public static int width => w;
        public static int height => h;
        public static Rect safeArea => new Rect(0f, 0f, w, h);
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        public static bool isMobilePlatform { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.Error.WriteLine("[Warning] " + message);
    }

    public static class QualitySettings
    {
        static int level = 3;

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        /// <summary>
        /// The applyExpensiveChanges argument is ignored and only the clamped index is kept. The
        /// six level names are fixed here, whereas Unity takes them from the project's quality
        /// settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Both values are fixed, whereas Unity reports the actual graphics device and its memory
        /// in megabytes.
        /// </summary>
        public static string graphicsDeviceName => "Headless";
        public static int graphicsMemorySize => 1024;
    }
}
