// Stand-in for SC_Plugins.SC_ContentRect: holds its children side by side and centres one of them.
using System.Collections.Generic;
using UnityEngine;

namespace SC_Plugins
{
    public class SC_ContentRect : MonoBehaviour
    {
        public float spacing;
        readonly List<RectTransform> _items = new List<RectTransform>();

        public RectTransform rectTransform => transform;
        float ItemWidth => _items.Count > 0 ? _items[0].sizeDelta.x + spacing : 0;

        public void AddChildren(RectTransform child)
        {
            child.SetParent(transform, false);
            _items.Add(child);
        }

        public void ReadjustContentItems()
        {
            for (int i = 0; i < _items.Count; i++)
                _items[i].anchoredPosition = new Vector2(i * ItemWidth, 0);
        }

        public void RecalculateContentSize(bool keepHeight) =>
            rectTransform.sizeDelta = new Vector2(_items.Count * ItemWidth, rectTransform.sizeDelta.y);

        public void CenterOnIndex(int index) =>
            rectTransform.anchoredPosition = new Vector2(-index * ItemWidth, rectTransform.anchoredPosition.y);

        public void ToggleContents(bool show)
        {
            foreach (var item in _items) item.gameObject.SetActive(show);
        }
    }
}
