/*
 * Drives one star icon in a power-up display: it can pop the star bright with a scale bounce, set
 * it back dim and hidden, or fade it out over a given time. Each action first finishes any running
 * tweens on the image and rect.
 */
using UnityEngine;
using DG.Tweening;

public class PowerUpStar : MonoBehaviour
{
    #region Variables
    #region RectTransform Rect
    private RectTransform _starRect;
    public RectTransform starRect
    {
        get
        {
            if (_starRect == null)
            {
                _starRect = GetComponent<RectTransform>();
            }
            return _starRect;
        }
    }
    #endregion

    
    #region UnityEngine.UI.Image UIImage
    private UnityEngine.UI.Image _starImage;
    public UnityEngine.UI.Image starImage
    {
        get
        {
            if (_starImage == null)
            {
                _starImage = GetComponent<UnityEngine.UI.Image>();
            }
            return _starImage;
        }
    }
    #endregion

    [Header("Settings")]
    public float endScale;

    [Space]
    public Sprite brightSprite;
    public Sprite dimSprite;

    #endregion

    #region Main Methods
    #region ShineStar

    public void ShineStar()
    {
        // Finishing pending tweens first stops an earlier fade or scale from completing later and
        // overwriting the values set below.
        starImage.DOComplete();
        starRect.DOComplete();

        Utility.SetImageAlpha(starImage, 1f);
        // With endScale 1, the star starts at 1.2 and eases back to 1 over 0.2 seconds, with
        // OutBack overshooting slightly.
        starRect.localScale = Vector3.one * endScale * 1.2f;
        starRect.DOScale(endScale, .2f).SetEase(Ease.OutBack);

        starImage.sprite = brightSprite;
    }
    #endregion

    #region Reset Star
    public void ResetStar()
    {
        starRect.DOComplete();
        starImage.DOComplete();

        // The alpha fades over 0.1 seconds, while the sprite and scale change at once.
        starImage.DOFade(0f, .1f);
        starImage.sprite = dimSprite;
        starRect.localScale = Vector3.one * endScale;
    }
    #endregion

    #region Fade Out Stars

    public void FadeOutStars(float time)
    {
        starRect.DOComplete();
        starImage.DOComplete();

        starImage.DOFade(0f, time);
    }
    #endregion
    #endregion
}
