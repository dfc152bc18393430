// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer
// events (UnityEngine.EventSystems): the members the scripts call. No drawing; the host's look
// reads colours, texts and sprites.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        /// <summary>One line of fontSize per line of text.</summary>
        public float preferredHeight => (string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length) * fontSize;
    }

    public class Selectable : Behaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float maxValue = 1;
        [SerializeField] float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                // The lower bound is always 0 in this stub, unlike Unity, which clamps to the
                // slider's minValue.
                var v = Mathf.Clamp(value, 0, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>The Text that shows what is typed.</summary>
        public Text textComponent;
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; }
        }
        /// <summary>Opens the keyboard; the host's type command does the typing.</summary>
        public void ActivateInputField() { }
        /// <summary>The player types text and ends the edit.</summary>
        public void Type(string value)
        {
            text = value;
            onEndEdit.Invoke(text);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }
        internal Engine.SceneData Data => data;
        public string name => data?.name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.active);
        public static Scene GetSceneByName(string name) => new Scene(Engine.scenes.Find(s => s.name == name));
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !Engine.scenes.Contains(scene.Data)) return false;
            Engine.active = scene.Data;
            return true;
        }
        public static void LoadScene(string name) => Engine.QueueLoad(name, false);
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.QueueLoad(name, mode == LoadSceneMode.Additive);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.QueueLoad(name, false);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => Engine.QueueLoad(name, mode == LoadSceneMode.Additive);
        public static AsyncOperation UnloadSceneAsync(string name) => Engine.Unload(Engine.scenes.Find(s => s.name == name));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Engine.Unload(scene.Data);
    }
}
