// Stand-in for UnityEngine.UI.Extensions.HorizontalScrollSnap: pages are the children of its content,
// side by side; the current page follows the content's position, and every page change raises
// OnSelectionPageChangedEvent. GoToScreen is the player's swipe.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public class SelectionPageChangedEvent : UnityEvent<int> { }
        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();
        public RectTransform content;
        int _lastPage;

        float PageWidth => content != null && content.childCount > 0 ? ((RectTransform)content.GetChild(0)).sizeDelta.x : 1f;
        int PageCount => content != null ? content.childCount : 0;
        public int CurrentPage => PageCount == 0 ? 0 : Math.Clamp((int)Math.Round(-content.anchoredPosition.x / PageWidth), 0, PageCount - 1);

        public void InitScrollRect() => _lastPage = 0;
        public void StartScrollRect() => _lastPage = CurrentPage;
        public void ResetToClosestPage() { if (content != null) content.SetAnchorX(-CurrentPage * PageWidth); }

        /// <summary>
        /// Jumps the content to the page at once in this stub; the real scroll snap moves it there
        /// over several frames.
        /// </summary>
        public void GoToScreen(int page)
        {
            if (PageCount == 0) return;
            page = Math.Clamp(page, 0, PageCount - 1);
            content.SetAnchorX(-page * PageWidth);
            if (page == _lastPage) return;
            _lastPage = page;
            OnSelectionPageChangedEvent.Invoke(page);
        }
    }

    static class RectExtensions
    {
        public static void SetAnchorX(this RectTransform rect, float x) => rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
    }
}
