/*
 * Scrolls the main texture of the attached LineRenderer's material sideways at scrollSpeed units
 * per second, starting again from a zero offset each time the object is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class LineRendererScroller : MonoBehaviour
{
    [Header("Settings")]
    public float scrollSpeed;

    private Material _lineRendMat;
    private Vector2 _texOffset;

    private Material lineMat
    {
        get
        {
            if (_lineRendMat == null)
            {
                // Reading .material gives this renderer its own material instance, which is
                // fetched once and cached.
                _lineRendMat = GetComponent<LineRenderer>().material;
            }

            return _lineRendMat;
        }
    }

    void OnEnable()
    {
        _texOffset = Vector2.zero;
    }

    void Update()
    {
        _texOffset.x -= Time.deltaTime * scrollSpeed;
        lineMat.SetTextureOffset("_MainTex", _texOffset);
    }
}
