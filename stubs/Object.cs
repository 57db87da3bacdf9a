// Stand-in for the Unity engine: objects, components and transforms. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        private static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Gone(obj)) Loop.destroys.Add((obj, Loop.now + t));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            // Marks the root when given a child, unlike Unity, which keeps only root objects and
            // does nothing for a child.
            go.Root.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Loop.All<T>().ToArray();

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in map.ToList())
                if (from is Component c && !(c is Transform)) CopyFields(c, (Component)to, map);
            foreach (MonoBehaviour b in copy.AllBehaviours()) Loop.Awake(b);
            return copy;
        }

        private static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(from.name) { tag = from.tag, layer = from.layer, active = from.active };
            go.transform.parent = parent;
            go.transform.local = from.transform.local;
            go.transform.angle = from.transform.angle;
            map[from] = go;
            map[from.transform] = go.transform;
            foreach (Component c in from.components.Where(c => !(c is Transform)))
                map[c] = go.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in from.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        internal static IEnumerable<FieldInfo> Serialized(Type t)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            object Map(object v) => v != null && map.TryGetValue(v, out object m) ? m : v;
            foreach (FieldInfo f in Serialized(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is Array a)
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i)), i);
                    v = na;
                }
                else if (v is IList l && v.GetType().IsGenericType)
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object o in l) nl.Add(Map(o));
                    v = nl;
                }
                f.SetValue(to, Map(v));
            }
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Add(new Transform());
            Loop.objects.Add(this);
        }

        internal T Add<T>(T c) where T : Component
        {
            c.go = this;
            components.Add(c);
            // Unity's serializer never leaves a List or array field null.
            foreach (FieldInfo f in Serialized(c.GetType()))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            return c;
        }

        /// <summary>For the host: adds a component, whose Awake comes with the next frame.</summary>
        public T AddComponent<T>() where T : Component, new() => Add(new T());

        /// <summary>For the host: takes this object and its children out of the scene, as a prefab.</summary>
        public GameObject AsPrefab()
        {
            foreach (Transform t in transform.Tree()) { Loop.objects.Remove(t.gameObject); t.gameObject.prefab = true; }
            return this;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, unlike Unity, which also sends OnEnable or OnDisable to behaviours
        /// whose active state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value) => active = value;
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal IEnumerable<MonoBehaviour> AllBehaviours() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>());

        public static GameObject Find(string name) => Loop.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => Loop.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled
        {
            get => on;
            set { bool was = on; on = value; if (was != value) Switched(); }
        }
        internal virtual void Switched() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Loop.Run(new Coroutine { owner = this, body = routine });
        public void Invoke(string method, float time) => Loop.invokes.Add((this, method, Loop.now + time));
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal float angle;
        private Transform up;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position;
                float a = Angle;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = p;
                angle = a - (up?.Angle ?? 0);
            }
        }
        internal float Angle => (up?.Angle ?? 0) + angle;
        /// <summary>
        /// The angle is the raw sum of turns and may be negative or over 360, unlike Unity, whose
        /// eulerAngles lie from 0 up to 360.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(0, 0, Angle);
        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            get => up == null ? local : up.position + Turn(local, up.Angle);
            set => local = up == null ? value : Turn(value - up.position, -up.Angle);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Moves along world axes whatever the rotation, unlike Unity, whose Translate moves along
        /// the object's own turned axes by default.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
        /// <summary>
        /// Only the z part is used, while Unity also turns about x and y.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }
}
