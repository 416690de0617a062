// Plain stand-in for the Unity engine's UI elements: they hold what they are given; the Player shows them as
// text and clicks the buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void RemoveAllListeners() => listeners.Clear();

            /// <summary>
            /// Calls every listener that the button had when it was clicked.
            /// </summary>
            public void Invoke()
            {
                foreach (var call in listeners.ToArray())
                    call();
            }
        }
    }
}
