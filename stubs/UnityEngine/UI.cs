// Stand-in for the Unity engine's UI: buttons with their click events, images, texts and input fields.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The host's click: only a live, interactable button answers.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class InputField : Selectable
    {
        public Text textComponent;
        public Graphic placeholder;
        string value = "";

        // What is typed shows in textComponent; the placeholder shows only while it is empty.
        public string text
        {
            get { return value; }
            set
            {
                this.value = value ?? "";
                textComponent.text = this.value;
                placeholder.gameObject.SetActive(this.value.Length == 0);
            }
        }
    }
}
