// Stand-in for the Unity engine's player loop, which can't be had here. The host calls Frame once a
// frame: Start, Update, due Invokes, tweens, then destroys and a scene load. What a scene holds is
// built by the host on SceneManager.sceneLoaded, inside Build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer { public MonoBehaviour target; public string method; public float due, rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object target, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(System.Type, string, bool), MethodInfo[]> methods = new Dictionary<(System.Type, string, bool), MethodInfo[]>();
        static bool building, booted;
        internal static string sceneToLoad;

        /// <summary>
        /// Runs the build with the life cycle held back; what it made wakes once it is all set, as a
        /// loaded scene's objects do. A prefab made here stays asleep once Resources.Add takes it.
        /// </summary>
        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject root in roots.ToArray()) Refresh(root);
        }

        /// <summary>
        /// Drops the whole world, kept objects and assets too, to begin afresh.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject root in roots) Mark(root);
            roots.Clear();
            behaviours.Clear();
            timers.Clear();
            doomed.Clear();
            Resources.Clear();
            Pixelplacement.Tween.Clear();
            SceneManager.Clear();
            Input.Clear();
            Application.Clear();
            sceneToLoad = null;
            booted = false;
            Time.time = 0f;
        }

        /// <summary>
        /// Unlike Unity's player loop, this frame never calls FixedUpdate or LateUpdate.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.started && Live(b)) { b.started = true; Send(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b)) Send(b, "Update");
            }
            foreach (Timer t in timers.ToArray())
            {
                if (t.due > Time.time || !timers.Contains(t)) continue;
                if (t.rate < 0f || t.target.destroyed) timers.Remove(t);
                else t.due += t.rate;
                if (!t.target.destroyed) Send(t.target, t.method);
            }
            Pixelplacement.Tween.Step(Time.deltaTime);
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
            {
                doomed.Remove(d);
                Kill(d.target);
            }
            if (sceneToLoad != null) LoadScene();
            Input.EndFrame();
        }

        /// <summary>
        /// This checks only the object's activity and not a behaviour's enabled flag, so a disabled
        /// behaviour still gets Start and Update here, which Unity would skip.
        /// </summary>
        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Active objects of the scene, parents before children.
        /// </summary>
        internal static IEnumerable<GameObject> Active()
        {
            Stack<GameObject> open = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (open.Count > 0)
            {
                GameObject g = open.Pop();
                if (!g.activeInHierarchy) continue;
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) open.Push(g.transform.children[i].gameObject);
            }
        }

        // LIFE CYCLE

        internal static void Refresh(GameObject g)
        {
            if (building || g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b) Wake(b);
            }
            foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (building || b.destroyed) return;
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.awoken && !b.destroyed && b.gameObject.activeInHierarchy;
            if (on && !b.active) { b.active = true; Send(b, "OnEnable"); }
            else if (!on && b.active) { b.active = false; Send(b, "OnDisable"); }
        }

        internal static void Destroy(Object target, float t)
        {
            if (target is object) doomed.Add((target, Time.time + t));
        }

        static void Kill(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject g)
            {
                Farewell(g);
                Detach(g);
                Mark(g);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour b) Leave(b);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else target.destroyed = true;
        }

        static void Leave(MonoBehaviour b)
        {
            if (b.active) { b.active = false; Send(b, "OnDisable"); }
            if (b.awoken) Send(b, "OnDestroy");
        }

        static void Farewell(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Leave(b);
            foreach (Transform child in g.transform.children.ToArray()) Farewell(child.gameObject);
        }

        static void Detach(GameObject g)
        {
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            else roots.Remove(g);
        }

        internal static void Mark(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Mark(child.gameObject);
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            // Only BeforeSceneLoad methods run, once, before the first load; Unity also runs
            // methods marked AfterSceneLoad and the other load types, which never run here.
            if (!booted)
            {
                booted = true;
                string stubs = typeof(Engine).Assembly.GetName().Name;
                var starts = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                    .SelectMany(a => a.GetTypes())
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad);
                foreach (MethodInfo m in starts.ToList()) m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.kept) Kill(root);
            }
            SceneManager.Loaded(name);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b)) Send(b, "OnApplicationQuit");
            }
        }

        // MESSAGES AND INVOKES

        /// <summary>
        /// Calls the target's method of that name, private ones too, with the value where it takes
        /// one; false when it has none.
        /// </summary>
        internal static bool Send(Object target, string method, object value = null)
        {
            System.Type type = target.GetType();
            if (!methods.TryGetValue((type, method, value != null), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (System.Type t = type; t != null; t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1));
                }
                // With a value, a method that takes it goes before one that takes nothing.
                found = list.OrderBy(m => (value == null ? 1 : -1) * m.GetParameters().Length).ToArray();
                methods[(type, method, value != null)] = found;
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 1 && !(value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) continue;
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, p.Length == 0 ? null : new[] { value }, null);
                return true;
            }
            return false;
        }

        internal static void Invoke(MonoBehaviour target, string method, float time, float rate) =>
            timers.Add(new Timer { target = target, method = method, due = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour target, string method = null) =>
            timers.RemoveAll(t => ReferenceEquals(t.target, target) && (method == null || t.method == method));

        // INSTANTIATE

        /// <summary>
        /// Copies the object with its children and components; every reference of the copy that
        /// leads into the original leads to the matching object of the copy.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                // Private fields marked SerializeField are not copied, whereas Unity's Instantiate
                // copies them.
                foreach (FieldInfo f in JsonUtility.SerializedFields(from.GetType())) f.SetValue(pair.Value, Copy(f.GetValue(from), map));
            }
            copy.transform.SetParent(parent);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false) { activeSelf = source.activeSelf };
            // Only these four layout values carry over; anchors, pivot and the other RectTransform
            // settings are not copied, unlike in Unity's Instantiate.
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            to.sizeDelta = from.sizeDelta;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = Clone(child.gameObject, map).transform;
                t.parent = to;
                to.children.Add(t);
            }
            return copy;
        }

        // Lists, arrays and serializable classes are copied, not shared.
        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object found) ? found : o;
                case string _: return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    IList list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) list.Add(Copy(item, map));
                    return list;
            }
            System.Type type = value.GetType();
            if (!type.IsClass || (type.Attributes & TypeAttributes.Serializable) == 0 || value is Delegate) return value;
            object copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in JsonUtility.SerializedFields(type)) f.SetValue(copy, Copy(f.GetValue(value), map));
            return copy;
        }
    }
}
