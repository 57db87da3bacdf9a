// Stand-in for the Unity engine: the UI types and the event system. Nothing is drawn.
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => Loop.All<EventSystem>().FirstOrDefault();
        /// <summary>True when the host's press of this frame is on a UI element.</summary>
        public bool IsPointerOverGameObject() => Input.onUi;
        public bool IsPointerOverGameObject(int pointerId) => Input.onUi;
    }
}
