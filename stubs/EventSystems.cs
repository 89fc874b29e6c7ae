// Stand-in for the Unity engine's UnityEngine.EventSystems: the click handler interface and its
// event data. No event system sends clicks; the host's part calls OnPointerClick itself.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
