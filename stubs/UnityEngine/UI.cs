// Stand-in for Unity's UI package (Text, Image, Button, Slider and the click event), which can't
// be had here: plain components holding what the scripts set, and a click that the host delivers.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public bool raycastTarget = true;
    }

    public class Slider : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image => GetComponent<Image>();

        // Host-facing: a tap on the button. It reaches only an active, interactable button whose
        // image takes taps, and tells whether it did.
        public bool OnPointerClick()
        {
            bool reached = isActiveAndEnabled && interactable && (image == null || image.raycastTarget);
            if (reached)
                onClick.Invoke();
            return reached;
        }
    }
}
