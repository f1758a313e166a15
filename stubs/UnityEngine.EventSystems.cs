// Stand-in for UnityEngine.EventSystems: the pointer event data a button is handed.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
}
