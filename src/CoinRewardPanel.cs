/*
 * Shows a coin reward: SetUpRewardPanel stores the amount, the sprite and the target point of the
 * currency display. OpenPanelRoutine pops the reward image, bursts coins in chunks of 20 and flies
 * them to that target, each adding its value to the displayed coins on arrival, then invokes the
 * callback and closes the panel itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class CoinRewardPanel : UIPanel
{
    [Space]
    public RectTransform rewardImageRect;

    [Header("UI Elements")]
    public Image rewardImage;
    public Image overlayImage;

    private RectTransform _myRect;
    /// <summary>
    /// The currency panel's coin icon position, converted into this panel's rect space by
    /// SetUpRewardPanel.
    /// </summary>
    private Vector2 _endPos; //dynamic
    private int _rewardAmount; //dynamic

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        _seq.Append(overlayImage.DOFade(0f, 0.2f));

        _seq.AppendCallback(() =>
        {
            gameObject.SetActive(false);

            if (callback != null)
                callback();
        });

        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(Action callback)
    {
        // The overlay fade runs on its own, outside _seq.
        overlayImage.DOFade(0.5f, 0.2f);

        SoundManager.instance.PlayOneShotAudio(AudioID.IAP_SUCCESS_JINGLE);
        _seq.Append(rewardImageRect.DOScale(2f, 0.3f).SetEase(Ease.OutBack));
        _seq.Append(rewardImageRect.DOScale(0f, 0.4f).SetEase(Ease.InBack).SetDelay(0.2f));
        yield return new WaitForSeconds(1f);

        List<CoinUIScript> spawnedCoin = new List<CoinUIScript>();
        // Each coin carries 20, plus one extra coin for the rest: 130 gives 6 coins of 20 and one
        // of 10; 15 gives a single coin of 15; 0 spawns none.
        int numberOfCoins = _rewardAmount / 20;
        int remainder = _rewardAmount % 20;

        Vector3 randomSpawn = Vector3.zero;
        for (int i = 0; i < numberOfCoins; i++)
        {
            randomSpawn.x = Random.Range(-1.5f, 1.5f);
            randomSpawn.y = Random.Range(-1.5f, 1.5f);
            // Full coins spawn with Vector3.zero and then tween to a random world point within 1.5
            // of the origin, taking up to 0.3 s.
            CoinUIScript coin = CoinManager.instance.SpawnNewCoinUI(Vector3.zero);
            coin.transform.SetParent(transform);
            coin.transform.localScale = Vector3.one;
            spawnedCoin.Add(coin);
            coin.rect.DOMove(randomSpawn, Random.Range(0f, 0.3f));
        }

        if (remainder > 0)
        {
            randomSpawn.x = Random.Range(-1.5f, 1.5f);
            randomSpawn.y = Random.Range(-1.5f, 1.5f);
            CoinUIScript coin = CoinManager.instance.SpawnNewCoinUI(randomSpawn);
            coin.transform.SetParent(transform);
            coin.transform.localScale = Vector3.one;
            spawnedCoin.Add(coin);
            coin.rect.DOMove(randomSpawn, Random.Range(0f, 0.3f));
        }

        yield return new WaitForSeconds(0.6f);

        for (int i = 0; i < spawnedCoin.Count; i++)
        {
            // The remainder coin was added last, so when remainder is nonzero it is the one at
            // index Count - 1.
            if (remainder > 0 && i == spawnedCoin.Count - 1)
            {
                spawnedCoin[i].InitCoin(remainder, Random.Range(0.3f, 0.8f), 0f, _endPos, () =>
                {
                    PlayerManager.instance.AddDisplayCoins(remainder);
                });
            }
            else
            {
                spawnedCoin[i].InitCoin(20, Random.Range(0.5f, 0.8f), 0f, _endPos, () =>
                {
                    PlayerManager.instance.AddDisplayCoins(20);
                });
            }
        }

        yield return new WaitForSeconds(1f);

        if (callback != null)
            callback();

        // callback runs before ClosePanel is called.
        ClosePanel(null);

    }

    protected override void InitPanel()
    {
        _myRect = GetComponent<RectTransform>();
        overlayImage.SetImageAlpha(0f);
        rewardImageRect.localScale = Vector3.zero;
    }

    public void SetUpRewardPanel(int amount, Sprite rewardSprite)
    {
        rewardImage.sprite = rewardSprite;
        _rewardAmount = amount;
        _endPos = Utility.SwitchToRectTransform(UIManager.instance.currencyPanel.coinImageRect, _myRect);
    }
}
