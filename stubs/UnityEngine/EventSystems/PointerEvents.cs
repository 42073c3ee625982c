// Stand-in for Unity's event system (UnityEngine.EventSystems), not Unity's own code: there is no
// pointer device here; the host calls OnPointerDown/OnPointerUp with the data it makes.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData { }
}
