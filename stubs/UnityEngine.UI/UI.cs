// Stand-in for Unity's UI (uGUI) components, UnityEvents, pointer events and the scene manager.
// Nothing is drawn: the Play host's `screen` command prints what these hold.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        public void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Graphic targetGraphic;
    }

    [Serializable]
    public class RectOffset
    {
        public int bottom;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing;
        public RectOffset padding = new RectOffset();
    }

    public class Outline : Behaviour
    {
        public Color effectColor = Color.black;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        // The calls a scene or prefab wires in the editor: serialized, so a clone calls its own copy of the target.
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>What the editor's UnityEventTools.AddPersistentListener records: the target and the method's name.</summary>
        public void AddPersistentListener(UnityAction call) =>
            persistentCalls.Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name });

        public bool Calls(Object target, string methodName) =>
            persistentCalls.Exists(p => ReferenceEquals(p.target, target) && p.methodName == methodName)
            || listeners.Exists(l => ReferenceEquals(l.Target, target) && l.Method.Name == methodName);

        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray()) call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes).Invoke(call.target, null);
            foreach (var call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
