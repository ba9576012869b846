// Stand-in for the engine's render, audio, animation and physics components and assets that the
// game's scripts call. Nothing is drawn or played: each keeps the state the scripts set. Not Unity.
namespace UnityEngine
{
    /// <summary>A blank placeholder: a sprite is named, not drawn.</summary>
    public class Sprite : Object { }

    /// <summary>A blank placeholder clip, one minute long.</summary>
    public class AudioClip : Object
    {
        public float length { get { return 60; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public void Play() { }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { }
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    /// <summary>A box of this size around the object's position; see Physics2D.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(0.3f, 0.6f);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    /// <summary>
    /// 2D triggers, only what the movers need: colliders whose boxes overlap get OnTriggerEnter2D on
    /// the first frame and OnTriggerStay2D on the next ones.
    /// </summary>
    internal static class Physics2D
    {
        static readonly System.Collections.Generic.HashSet<(Collider2D, Collider2D)> touching = new System.Collections.Generic.HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        internal static void Step(System.Collections.Generic.List<GameObject> live)
        {
            System.Collections.Generic.List<Collider2D> colliders = new System.Collections.Generic.List<Collider2D>();
            foreach (GameObject go in live)
            {
                Collider2D c = go.FindComponent(typeof(Collider2D)) as Collider2D;
                if (c != null && c.isActiveAndEnabled) colliders.Add(c);
            }
            System.Collections.Generic.HashSet<(Collider2D, Collider2D)> now = new System.Collections.Generic.HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!colliders[i].Overlaps(colliders[j])) continue;
                    (Collider2D, Collider2D) pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    string message = touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Send(colliders[i], colliders[j], message);
                    Send(colliders[j], colliders[i], message);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            foreach (Component c in EngineHost.ComponentsOf(to.gameObject))
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) EngineHost.Message(mb, message, other);
            }
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly System.Collections.Generic.List<UnityAction> calls = new System.Collections.Generic.List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly System.Collections.Generic.List<UnityAction<T0>> calls = new System.Collections.Generic.List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
    }

    /// <summary>A tap on the button invokes onClick while it is interactable.</summary>
    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(EventSystems.PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        public bool vertical { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.RequestScene(sceneBuildIndex);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text { get; set; } = "";
    }
}

namespace BitBenderGames
{
    /// <summary>Stand-in for the touch-camera asset: the three statics the scripts use.</summary>
    public static class TouchInputController
    {
        public static bool isInMenu;
        public static bool isDragging;
    }

    public static class MobileTouchCamera
    {
        public static float camPosMax;

        public static void SetCamPosMax(float pos) { camPosMax = pos; }
    }
}
