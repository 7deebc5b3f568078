// Stands in for the Unity engine's event system types; the host plays the pointer's part.
namespace UnityEngine.EventSystems
{
    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData { }
}
