// Stand-in for Unity's UI, event system, events and scene manager, which can't be had here. Nothing
// is drawn: graphics keep their state, the raycaster tests rectangles, and the host sends the
// pointer events through EventSystem.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize() => rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class CanvasScaler : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>
        /// The active, enabled raycast targets below this object whose rectangle holds the
        /// position, the last drawn first.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector3[] c = new Vector3[4];
            foreach (Graphic g in GetComponentsInChildren<Graphic>().Reverse())
            {
                if (!g.enabled || !g.raycastTarget) continue;
                g.rectTransform.GetWorldCorners(c);
                Vector2 p = eventData.position;
                if (p.x >= c[0].x && p.x <= c[2].x && p.y >= c[0].y && p.y <= c[2].y)
                {
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// The host sends the pointer's enter, exit, down and click to an object's handlers.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void OnEnable() => current = this;

        public static void Enter(GameObject target) => Send<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e));
        public static void Exit(GameObject target) => Send<IPointerExitHandler>(target, (h, e) => h.OnPointerExit(e));
        public static void Down(GameObject target) => Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e));
        public static void Click(GameObject target) => Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));

        static void Send<T>(GameObject target, Action<T, PointerEventData> handle)
        {
            foreach (T handler in target.GetComponents<T>()) handle(handler, new PointerEventData(current));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// A call of a target's method by name, with an argument where it takes one, as a scene
    /// stores it.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddCall(Object target, string method, object argument = null) =>
            calls.Add(new PersistentCall { target = target, method = method, argument = argument });

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (!Engine.Send(call.target, call.method, call.argument)) Debug.Log($"{call.target.GetType().Name} has no {call.method}");
            }
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        // The objects that DontDestroyOnLoad keeps are among them here.
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// A load takes effect at the end of the frame: what DontDestroyOnLoad does not keep goes, then
    /// sceneLoaded lets the host build the scene.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static string active;

        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Loaded(string sceneName)
        {
            active = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Clear() => sceneLoaded = null;
    }
}
