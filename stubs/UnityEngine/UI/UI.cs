// Stand-in for Unity's UI (UnityEngine.UI), not Unity's own code: nothing is drawn and no pointer
// is read; the widgets hold their values and a click is the host invoking onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float _fillAmount = 1;

        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool _isOn;

        /// <summary>
        /// Setting a different value calls onValueChanged with it.
        /// </summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float _value;

        /// <summary>
        /// Kept within 0..maxValue; a changed value calls onValueChanged with it.
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, 0, maxValue);
                if (_value == v) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";

        /// <summary>
        /// True once the field is selected and activated for typing.
        /// </summary>
        public bool isFocused { get; private set; }

        public void Select() { }
        public void ActivateInputField() { isFocused = true; }
    }
}
