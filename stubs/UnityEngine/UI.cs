// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems (Unity UI): plain components, no drawing.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
        public Material material;
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            // Clamps like Unity's Slider but raises no onValueChanged event.
            set { m_Value = value < minValue ? minValue : value > maxValue ? maxValue : value; }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        public Text captionText;

        public int value
        {
            get => m_Value;
            // Setting value only clamps it, whereas Unity's Dropdown also refreshes the caption
            // and raises onValueChanged.
            set => m_Value = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
        }

        public void ClearOptions() { options.Clear(); m_Value = 0; }

        public void AddOptions(List<string> names)
        {
            foreach (string n in names) options.Add(new OptionData(n));
        }

        public void RefreshShownValue()
        {
            value = m_Value;
            if (captionText != null) captionText.text = options.Count > 0 ? options[value].text : "";
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        GameObject selected;

        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject go) { selected = go; }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }
}
