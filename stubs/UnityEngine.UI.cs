// Stand-in for UnityEngine.UI: graphics keep their state, buttons take pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The pointer button in eventData is ignored here, so any click invokes onClick;
            // Unity's Button answers only the left button.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }

        /// <summary>Host side: a press, release and click, as a finger's tap gives.</summary>
        public void Tap()
        {
            var data = new PointerEventData { position = transform.position };
            OnPointerDown(data);
            OnPointerUp(data);
            OnPointerClick(data);
        }
    }
}
