// Stand-in for the Unity engine's UI, events, event system and scene manager (UnityEngine.UI,
// .Events, .EventSystems, .SceneManagement): plain data; touches come by calling the handlers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent {
        List<UnityAction> calls = new();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => calls.ToList().ForEach(call => call());

        // For a copied hierarchy: listeners on copied components are bound to the copies.
        internal UnityEvent Copy(Dictionary<Object, Object> map) {
            var e = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (var call in calls) {
                e.calls.Add(call.Target is Component c && map.TryGetValue(c, out var copy)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), copy, call.Method)
                    : call);
            }
            return e;
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { }

    public class Text : Graphic {
        public string text { get; set; } = "";
    }

    public class CanvasScaler : MonoBehaviour {
        public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
    }

    public class Button {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // Inside a frame the load happens at its end; outside one, at once.
        public static void LoadScene(string sceneName) {
            if (Host.inFrame) Host.pendingScene = sceneName;
            else Host.LoadScene(sceneName);
        }
    }
}
