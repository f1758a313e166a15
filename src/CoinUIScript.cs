using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A UI coin that flies to a target, then runs its arrival callback and returns to CoinManager's
/// pool.
/// </summary>
public class CoinUIScript : MonoBehaviour
{
    public RectTransform rect => (RectTransform)transform;

    /// <summary>
    /// amount is the value the coin carries, which onArrive adds to the display.
    /// </summary>
    public void InitCoin(int amount, float duration, float delay, Vector2 target, Action onArrive)
    {
        rect.DOKill();
        rect.DOAnchorPos(target, duration).SetDelay(delay).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (onArrive != null)
                onArrive();

            CoinManager.instance.PoolCoinUI(this);
        });
    }

    /// <summary>
    /// Stops the flight and hides the coin, which frees it; it leaves CoinManager's lists to the
    /// caller, which may be looping over them.
    /// </summary>
    public void KillCoin()
    {
        rect.DOKill();
        gameObject.SetActive(false);
    }
}
