// Stand-in for the Unity engine (not Unity's code): UnityEvent and the UI components the game uses.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.RemoveAll(l => l.Equals(call));

        // Listeners added or removed while invoking take effect from the next Invoke.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        static readonly Regex RichTag = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");

        public string text { get; set; } = "";
        const float FontSize = 30;

        // Width of the text less its rich-text tags: half the font size per character, a full one for wide
        // (CJK) characters.
        public float preferredWidth
        {
            get
            {
                float width = 0;
                foreach (char ch in RichTag.Replace(text ?? "", ""))
                    width += ch >= '\u2E80' ? FontSize : FontSize * 0.5f;
                return width;
            }
        }
    }

    public class Selectable : Behaviour
    {
        Image targetImage;

        public bool interactable { get; set; } = true;

        // The Image on the same object unless one was set.
        public Image image
        {
            get { return targetImage != null ? targetImage : GetComponent<Image>(); }
            set { targetImage = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
