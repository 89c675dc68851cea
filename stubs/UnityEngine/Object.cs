// Stand-in for the Unity engine, not Unity's code: objects, GameObject, components, MonoBehaviour and
// Transform, only as far as the game's scripts and its start call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool dead;

        public int GetInstanceID() => id;

        // Un objet détruit vaut null, comme dans Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.dead, bNull = b is null || b.dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        internal virtual Object Clone()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        public static void Destroy(GameObject obj) => Engine.destroying.Add(obj);
        public static void DestroyObject(GameObject obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject obj = target as GameObject ?? ((Component)target).gameObject;
            obj.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Component => Engine.Live<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        // Copie l'objet, ses enfants et ses composants; les références vers l'original visent la copie.
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(null, copies);
            foreach (Component c in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mine)) f.SetValue(c, mine);
            foreach (MonoBehaviour b in copies.Values.OfType<MonoBehaviour>()) b.Call("Awake");
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This only sets the flag, unlike Unity, which also sends OnEnable or OnDisable to the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is dropped silently here, unlike Unity, which by
            // default logs an error for a missing receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer };
            copy.SetActive(activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var mine = (Component)c.Clone();
                mine.gameObject = copy;
                copy.components.Add(mine);
                copies[c] = mine;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform, copies);
            return copy;
        }

        internal void Kill()
        {
            dead = true;
            foreach (Component c in components) c.dead = true;
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        // Les messages (Start, Update, OnTriggerEnter2D, SendMessage...) passent par la réflexion, privés ou non.
        internal void Call(string name, object value = null)
        {
            if (!methods.TryGetValue((GetType(), name), out MethodInfo method))
                methods[(GetType(), name)] = method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            ParameterInfo[] parameters = method.GetParameters();
            Type type = parameters.Length == 0 ? null : parameters[0].ParameterType;
            try
            {
                method.Invoke(this, type == null ? null : new[] { type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        // Un enfant suit son parent et se retourne avec son échelle.
        public Vector3 position
        {
            get
            {
                if (parent == null) return localPosition;
                Vector3 p = parent.position, s = parent.lossyScale;
                // Rotation is ignored here, unlike Unity, where a parent's rotation also turns its
                // children's offsets.
                return new Vector3(p.x + localPosition.x * s.x, p.y + localPosition.y * s.y, p.z + localPosition.z);
            }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 p = parent.position, s = parent.lossyScale;
                localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, value.z - p.z);
            }
        }
    }
}
