// Stand-in for the game engine's pointer events (UnityEngine.EventSystems).
namespace UnityEngine.EventSystems;

public class PointerEventData
{
    public Vector3 position;
}

public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
public interface IDragHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
