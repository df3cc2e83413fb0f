// Stand-in for Unity's UI, events and TextMeshPro (UnityEngine.UI, UnityEngine.Events, TMPro): the
// components the toolkit reads and sets, and Unity's listener lists. Nothing is drawn.
using System.Collections.Generic;
using UnhollowerRuntimeLib;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    // Unhollowed code hands System delegates where Unity takes its own; a null one adds nothing
    public class UnityAction : Il2CppSystem.Delegate
    {
        public static implicit operator UnityAction(System.Action action) => DelegateSupport.ConvertDelegate<UnityAction>(action);
    }

    public class UnityAction<T0> : Il2CppSystem.Delegate
    {
        public static implicit operator UnityAction<T0>(System.Action<T0> action) => DelegateSupport.ConvertDelegate<UnityAction<T0>>(action);
    }

    public class UnityEventBase
    {
        internal List<Il2CppSystem.Delegate> calls = new();

        protected void AddCall(Il2CppSystem.Delegate call) { if (call != null) calls.Add(call); }

        // A copied component carries its listeners
        internal T Copy<T>() where T : UnityEventBase
        {
            T copy = (T)MemberwiseClone();
            // Listeners added at run time are copied too in this stub, unlike Unity, whose
            // Instantiate carries over only an event's persistent listeners.
            copy.calls = new(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke() { foreach (var call in calls.ToArray()) ((System.Action)call.method)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) ((System.Action<T0>)call.method)(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Font font;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public bool supportRichText;
        public int fontSize;
    }

    public class Button : Component
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new();
        public bool interactable = true;

        internal override Component Copy(GameObject owner)
        {
            Button copy = (Button)base.Copy(owner);
            copy.onClick = onClick.Copy<ButtonClickedEvent>();
            return copy;
        }
    }

    public class Slider : Component
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new();
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        private float current;

        // Setting the value, as the user's drag does, fires onValueChanged on a change
        public float value { get => current; set => Set(value); }

        public void Set(float input, bool sendCallback = true)
        {
            float clamped = System.Math.Clamp(input, minValue, maxValue);
            if (wholeNumbers) clamped = System.MathF.Round(clamped);
            if (clamped == current) return;
            current = clamped;
            if (sendCallback) onValueChanged.Invoke(current);
        }

        internal override Component Copy(GameObject owner)
        {
            Slider copy = (Slider)base.Copy(owner);
            copy.onValueChanged = onValueChanged.Copy<SliderEvent>();
            return copy;
        }
    }

    public class InputField : Component
    {
        /// <summary>
        /// This stub has only Standard; Unity's InputField.InputType also has AutoCorrect and
        /// Password.
        /// </summary>
        public enum InputType { Standard }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
        public Color color;
    }
}
