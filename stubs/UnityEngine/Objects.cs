// Headless stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform) and its attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model without an engine loop. Each Object takes the next instance id
    /// from a shared counter, and a GameObject keeps its components in a list with its Transform
    /// first. Creation, destruction, instancing, activation and enable changes are handed to
    /// Engine, which holds the scene. Equality and the bool conversion treat destroyed objects as
    /// null, and the transform hierarchy computes world position, rotation and scale by walking
    /// parent links.
    /// </summary>
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
    public enum Space { World = 0, Self = 1 }
    public enum FindObjectsSortMode { None = 0, InstanceID = 1 }
    public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity's HeaderAttribute keeps it in a public
        /// header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, while Unity's RangeAttribute keeps them in public min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        internal readonly int order;
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        internal readonly RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }

    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public string name { get => GetName(); set => SetName(value); }
        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) { objName = value ?? ""; }

        public int GetInstanceID() => id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().Name})";

        /// <summary>A copy for Instantiate; engine bookkeeping is reset by the caller.</summary>
        internal virtual Object CloneObject()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++nextId;
            o.destroyed = false;
            return o;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Engine.Instantiate(original, parent, instantiateInWorldSpace);

        public static T FindFirstObjectByType<T>() where T : Object
        {
            foreach (T t in Engine.FindAll<T>())
                return t;
            return null;
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            // The sort mode is ignored, so InstanceID gives no sorting here, unlike Unity, which
            // orders the results by instance ID for that mode.
            var list = new List<T>(Engine.FindAll<T>());
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform tr;
        internal bool activeSelfState = true;
        internal bool dontDestroy;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            SetTransform(new Transform());
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            SetTransform(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        /// <summary>An empty object for Instantiate; the transform is set by the caller.</summary>
        internal GameObject(string name, bool noTransform)
        {
            this.name = name;
            Engine.Register(this);
        }

        internal void SetTransform(Transform t)
        {
            t.gameObject = this;
            if (tr != null) components[components.IndexOf(tr)] = t;
            else components.Insert(0, t);
            tr = t;
        }

        public Transform transform => tr;

        public int layer { get; set; }

        /// <summary>Set by the scene builder; "MainCamera" marks Camera.main.</summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfState;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTr)
                    if (!t.gameObject.activeSelfState) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfState) return;
            activeSelfState = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => tr.InChildren<T>();
        public T[] GetComponentsInChildren<T>() => tr.AllInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => tr.AllInChildren<T>(includeInactive);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>().sharedMaterial = Material.Default;
            switch (type)
            {
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                // Plane and Quad also fall here and get a capsule collider, unlike Unity, which
                // gives them a MeshCollider; Cylinder and Capsule get a CapsuleCollider in both.
                default:
                    var cap = go.AddComponent<CapsuleCollider>();
                    cap.radius = 0.5f;
                    cap.height = 2f;
                    break;
            }
            return go;
        }

        public static GameObject Find(string name)
        {
            // Only an exact whole-name match is found here, while Unity's GameObject.Find also
            // takes a '/'-separated path through the hierarchy.
            foreach (GameObject go in Engine.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go?.transform;

        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => transform.InChildren<T>();
        public T[] GetComponentsInChildren<T>() => transform.AllInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.AllInChildren<T>(includeInactive);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTr)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Components whose own enabled flag gates them (Behaviour, Collider, Renderer).</summary>
        internal virtual bool IsEnabled => true;
    }

    public class Behaviour : Component
    {
        bool enabledState = true;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (value == enabledState) return;
                enabledState = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledState && !destroyed && go != null && go.activeInHierarchy;

        internal override bool IsEnabled => enabledState;
    }

    public class MonoBehaviour : Behaviour
    {
        // Engine bookkeeping for the event functions.
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor, while Unity's CreateInstance also calls Awake and OnEnable on
        /// the new instance and has no new() constraint.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTr;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.ToEuler(); set => localRot = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 position
        {
            get => parentTr == null ? localPos : parentTr.LocalToWorld(localPos);
            set => localPos = parentTr == null ? value : parentTr.WorldToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentTr == null ? localRot : parentTr.rotation * localRot;
            set => localRot = (parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value).Normalized();
        }

        public Vector3 eulerAngles => rotation.ToEuler();

        public Vector3 lossyScale => parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent => parentTr;

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTr != null) t = t.parentTr;
                return t;
            }
        }

        public int childCount => children.Count;

        internal Vector3 LocalToWorld(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.parentTr)
                p = t.localPos + t.localRot * Vector3.Scale(t.localScl, p);
            return p;
        }

        internal Vector3 WorldToLocal(Vector3 p)
        {
            if (parentTr != null) p = parentTr.WorldToLocal(p);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? 0f : a / b;

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentTr?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.SyncTree(gameObject);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.children)
                    if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public Transform GetChild(int index) => children[index];

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTr)
                if (t == p) return true;
            return false;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        internal T InChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default;
            T c = gameObject.GetComponent<T>();
            if (c != null) return c;
            foreach (Transform ch in children)
            {
                T found = ch.InChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal T[] AllInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (destroyed || (!includeInactive && !gameObject.activeInHierarchy)) return;
            foreach (Component c in gameObject.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform ch in children)
                ch.Collect(list, includeInactive);
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Each layout property is an independent stored value here; in Unity anchoredPosition,
        /// sizeDelta, offsetMin and offsetMax describe one rectangle, so setting one changes the
        /// others.
        /// </summary>
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal float resumeAt;
        internal int yieldFrame;
        internal AsyncOperation waitOp;
        internal Coroutine waitCo;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        public bool isDone => done;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            var list = new System.Collections.Generic.List<GameObject>();
            foreach (GameObject go in Engine.Objects())
                if (go.transform.parent == null && !go.dontDestroy) list.Add(go);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
