// Stand-in for the Unity engine's object model (Object, GameObject, components, transforms),
// which can't be had here: a plain engine without a renderer. Engine runs its life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string assetName;

        public virtual string name { get => assetName; set => assetName = value; }

        // A destroyed object equals null, as the scripts' "instance == null" tests expect.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => Engine.Instantiate(original, parent);
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject g ? g.transform : ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            // Walks up and keeps the root, where Unity keeps only roots and warns for others. The
            // kept object stays among the scene's roots instead of moving to a scene of its own.
            t.gameObject.kept = true;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        string objectName;
        internal bool kept, asset;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            objectName = name;
            // Every object gets a RectTransform, where Unity's constructor gives a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
            if (root) Engine.roots.Add(this);
        }

        public override string name { get => objectName; set => objectName = value; }
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is MonoBehaviour b) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.components.OfType<T>());
            foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= Engine.Send(c, methodName, value);
            // Unity reports a missing receiver as an error; here it is an ordinary log line.
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log($"SendMessage {methodName} has no receiver!");
        }

        /// <summary>
        /// Matches the whole name only, while Unity also reads a name containing '/' as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, as Unity's property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, active;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only runs the constructor, while Unity's also calls the object's Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get; internal set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches names only, with none of the '/' paths that Unity allows.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public int GetSiblingIndex() => parent == null ? Engine.roots.IndexOf(gameObject) : parent.children.IndexOf(this);
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);

        /// <summary>
        /// These throw on a root, which has no parent here, while Unity reorders roots as well.
        /// </summary>
        public void SetAsFirstSibling() { parent.children.Remove(this); parent.children.Insert(0, this); }
        public void SetAsLastSibling() { parent.children.Remove(this); parent.children.Add(this); }

        // Local values are kept as they are.
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            // worldPositionStays is ignored. Unity, given true, changes the local values so that
            // the world ones stay.
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
            Engine.Refresh(gameObject);
        }
    }

    /// <summary>
    /// anchoredPosition is localPosition's x and y and the top-left corner; sizeDelta is the size.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Bottom-left, top-left, top-right, bottom-right; position and size scaled by the parents.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 position = localPosition, scale = Vector3.one;
            for (Transform p = parent; p != null; p = p.parent)
            {
                position = p.localPosition + Vector3.Scale(p.localScale, position);
                scale = Vector3.Scale(p.localScale, scale);
            }
            float width = sizeDelta.x * scale.x, height = sizeDelta.y * scale.y;
            corners[0] = new Vector3(position.x, position.y - height);
            corners[1] = new Vector3(position.x, position.y);
            corners[2] = new Vector3(position.x + width, position.y);
            corners[3] = new Vector3(position.x + width, position.y - height);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
