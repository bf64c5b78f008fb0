// Stand-in for the Unity engine's UI: CanvasGroup, UnityEvent, Graphic, Image, Button and Slider. Nothing is
// drawn; the state the code sets is kept for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A listener wired in the editor: kept with the object, so a copy calls the copy.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> m_persistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        /// <summary>Host side: the scene's or prefab's wiring of a method to the event.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public void Invoke()
        {
            foreach (PersistentCall call in m_persistentCalls.ToArray())
                if (call.target) call.target.GetType().GetMethod(call.methodName).Invoke(call.target, null);
            foreach (UnityAction a in m_listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The player taps the button: it reacts only when active, enabled and interactable.</summary>
        public void Press()
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float m_value;
        /// <summary>Kept within the slider's range, 0 to 1.</summary>
        public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Routes pointer input to the UI; the host presses buttons directly instead.</summary>
    public class EventSystem : Behaviour { }
}
