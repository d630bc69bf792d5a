// Stand-in for the Unity engine: the UI and event system components the game uses, written from the game's calls
// and Unity's public documentation. Clicks arrive from the host, which calls the methods a button is wired to.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        /// <summary>Makes this the event system's selected object.</summary>
        public void Select()
        {
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        private float valueField;

        /// <summary>Clamped to minValue..maxValue, as in Unity.</summary>
        public float value { get { return valueField; } set { valueField = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string p_Text) { text = p_Text; }
        }

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        private int valueField;

        public int value { get { return valueField; } set { valueField = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1)); } }

        public void ClearOptions()
        {
            options.Clear();
            valueField = 0;
        }

        public void AddOptions(List<string> p_Options) { options.AddRange(p_Options.Select(o => new OptionData(o))); }

        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = options.Count > 0 ? options[valueField].text : "";
        }

        /// <summary>Opens the list, as a click on the dropdown does: a child named "Dropdown List".</summary>
        public void Show()
        {
            if (transform.childCount == 0 || transform.GetChild(transform.childCount - 1).name != "Dropdown List")
                new GameObject("Dropdown List").transform.SetParent(transform, false);
        }

        public void Hide()
        {
            if (transform.childCount > 0 && transform.GetChild(transform.childCount - 1).name == "Dropdown List")
                Destroy(transform.GetChild(transform.childCount - 1).gameObject);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public bool alreadySelecting { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable()
        {
            current = this;
        }

        public void SetSelectedGameObject(GameObject p_Selected)
        {
            alreadySelecting = true;
            currentSelectedGameObject = p_Selected;
            alreadySelecting = false;
        }
    }
}
