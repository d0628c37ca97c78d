// Stand-in for the Unity engine: the UI components (UnityEngine.UI).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        CanvasRenderer cr;
        float from, to, duration, time; bool fading, unscaled;

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (cr == null) { var c = GetComponent<CanvasRenderer>(); cr = c != null ? c : gameObject.AddComponent<CanvasRenderer>(); }
                return cr;
            }
        }

        /// <summary>Fades canvasRenderer's alpha to alpha over duration seconds (0: at once).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fading = false;
            from = canvasRenderer.GetAlpha();
            if (duration <= 0 || from == alpha || !gameObject.activeInHierarchy) { cr.SetAlpha(alpha); return; }
            to = alpha; this.duration = duration; time = 0; unscaled = ignoreTimeScale; fading = true;
        }

        void Update()
        {
            if (!fading) return;
            time += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            fading = time < duration;
            canvasRenderer.SetAlpha(Mathf.Lerp(from, to, time / duration));
        }

        void OnDisable() => fading = false;
    }

    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }
    public class Text : Graphic { public string text = ""; }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        /// <summary>The graphic set, else the Graphic on the same object.</summary>
        public Graphic targetGraphic { get { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; } set => m_TargetGraphic = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        protected bool Clickable => isActiveAndEnabled && interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Unity's Button also ignores any click other than the left button. This stub ignores
        /// eventData and invokes onClick for every click while the button is enabled and
        /// interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (Clickable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn
        {
            get => m_IsOn;
            // Unity's Toggle also notifies its ToggleGroup and shows or hides its check graphic.
            // This stub only stores the value and invokes onValueChanged when the value changes.
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (Clickable) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        [SerializeField] float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                // Unity's Slider also rounds the value when wholeNumbers is set, and it moves its
                // fill and handle. This stub only clamps the value and notifies listeners.
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// Unity's ScrollRect also handles dragging, with inertia and elasticity. This stub only moves
    /// content through horizontalNormalizedPosition and raises onValueChanged from LateUpdate.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        Vector3 prev; bool raised;

        public float horizontalNormalizedPosition { get => Get(0); set => Set(0, value); }

        // view's min and size, content's min and size along the axis, in the view's space
        void Bounds(int axis, out float vMin, out float vSize, out float cMin, out float cSize)
        {
            var view = GetComponent<RectTransform>();
            Rect vr = view.rect, r = content.rect;
            vMin = vr.min[axis]; vSize = vr.size[axis];
            Vector3 a = view.InverseTransformPoint(content.TransformPoint(r.min)), b = view.InverseTransformPoint(content.TransformPoint(r.max));
            cMin = Math.Min(a[axis], b[axis]); cSize = Math.Abs(b[axis] - a[axis]);
        }

        /// <summary>0: content's start at the view's start, 1: content's end at the view's end.</summary>
        float Get(int axis)
        {
            if (content == null) return 0;
            Bounds(axis, out float vMin, out float vSize, out float cMin, out float cSize);
            float hidden = cSize - vSize;
            return hidden <= 0 || Mathf.Approximately(hidden, 0) ? (vMin > cMin ? 1 : 0) : (vMin - cMin) / hidden;
        }

        void Set(int axis, float value)
        {
            if (content == null) return;
            Bounds(axis, out float vMin, out float vSize, out float cMin, out float cSize);
            float d = vMin - value * (cSize - vSize) - cMin;
            if (Math.Abs(d) <= 0.01f) return;
            Vector3 p = content.localPosition;
            p[axis] += d;
            content.localPosition = p;
            Raise();
        }

        /// <summary>onValueChanged when the content has moved since it was last raised.</summary>
        void Raise()
        {
            if (content == null || raised && content.localPosition == prev) return;
            raised = true; prev = content.localPosition;
            onValueChanged.Invoke(new Vector2(Get(0), Get(1)));
        }

        void LateUpdate() => Raise();
    }

    public class CanvasScaler : MonoBehaviour { public Vector2 referenceResolution = new Vector2(800, 600); }
}
