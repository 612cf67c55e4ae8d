// Stand-in for Unity's UI package (UnityEngine.UI): images, texts, buttons and input fields, with no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1;

        /// <summary>
        /// This does nothing here, while Unity resizes the RectTransform to the sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : UIBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            internal List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveAllListeners() { listeners.Clear(); }

            public void Invoke()
            {
                foreach (Action a in listeners.ToArray()) a();
            }
        }
    }

    public class InputField : UIBehaviour
    {
        public string text = "";
        public bool isFocused { get; set; }
    }
}
