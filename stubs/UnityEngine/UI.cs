// Stand-in for Unity's UI modules: UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI and TMPro (plain state, no rendering).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
        internal UnityEvent Copy() => new UnityEvent { calls = new List<UnityAction>(calls) };
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
        internal UnityEvent<T0> Copy() => new UnityEvent<T0> { calls = new List<UnityAction<T0>>(calls) };
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public struct ColorBlock
    {
        public Color disabledColor { get; set; }
        /// <summary>
        /// Only disabledColor is set here. Unity's default block also sets the normal, highlighted,
        /// pressed and selected colors, a color multiplier of 1 and a fade duration.
        /// </summary>
        public static ColorBlock defaultColorBlock => new ColorBlock { disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f) };
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        /// <summary>
        /// Returns only the interactable flag in this stub. Unity's IsInteractable also returns
        /// false when an enclosing CanvasGroup disallows interaction.
        /// </summary>
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
        internal override void Cloned() => onClick = onClick.Copy();
    }

    public class Slider : Selectable
    {
        float min, max = 1, current;
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }

    public class InputField : Selectable
    {
        string current = "";
        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();
        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
        internal override void Cloned() => onValueChanged = onValueChanged.Copy();
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshPro : TMP_Text
    {
        public bool isOverlay { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
