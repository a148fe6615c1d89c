// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, Slider, Scrollbar, InputField.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        // Typed Image (Unity: Graphic) so that a blank placeholder prefab gets a concrete graphic.
        [SerializeField] Image m_TargetGraphic;
        [SerializeField] bool m_Interactable = true;

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
        }

        public Image image
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            // This reads only the flag. Unity's version also returns false when a parent
            // CanvasGroup blocks interaction.
            return m_Interactable;
        }

        // A left click on an active, interactable control.
        protected bool Clickable(PointerEventData eventData)
        {
            return eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData))
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // A change raises onValueChanged, as Unity's setter does.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    // There is no ToggleGroup here. In Unity, turning a grouped toggle on also
                    // turns off the other toggles in its group.
                    m_IsOn = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData))
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        /// <summary>
        /// There are no pointer handlers, so only code moves this slider. Unity's Slider also
        /// follows clicks and drags on its track.
        /// </summary>
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        // Clamped to [minValue, maxValue]; a change raises onValueChanged.
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value != v)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            IntegerNumber
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = string.Empty;
        // Typed Text (Unity: Graphic) so that a blank placeholder prefab gets a concrete label.
        [SerializeField] Text m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SubmitEvent m_OnEndEdit = new SubmitEvent();

        // Keeps only what the content type accepts (IntegerNumber: digits, a leading minus).
        // Setting text raises no event: whoever types raises onValueChanged / onEndEdit.
        public string text
        {
            get { return m_Text; }
            set
            {
                string s = value ?? string.Empty;
                if (m_ContentType == ContentType.IntegerNumber)
                {
                    string kept = string.Empty;
                    foreach (char c in s)
                    {
                        if (char.IsDigit(c) || (c == '-' && kept.Length == 0))
                        {
                            kept += c;
                        }
                    }
                    s = kept;
                }
                // Unity's InputField raises onValueChanged from this setter when the text changes.
                // A listener that counts on that gets no call here.
                m_Text = s;
            }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; text = m_Text; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }
    }
}
