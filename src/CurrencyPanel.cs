/*
 * Shows the player's coin count in a panel that slides in from 300 units right of its layout
 * position and slides back out on close. UpdatePlayerCoinText redraws the number, moves the coin
 * icon to sit left of the text, and gives the text a small hop.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class CurrencyPanel : UIPanel
{
    public RectTransform coinRect;
    public RectTransform coinImageRect;
    public RectTransform coinTextRect;

    [Header("UI Elements")]
    public TMPro.TextMeshProUGUI coinText;

    private float _coinRectXPos;

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        _seq.Append(coinRect.DOAnchorPosX(_coinRectXPos + 300, 0.2f));
        _seq.AppendCallback(() =>
        {
            if (callback != null)
            {
                callback();
            }

            gameObject.SetActive(false);
        });
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(Action callback)
    {
        _seq.Append(coinRect.DOAnchorPosX(_coinRectXPos, 0.2f));
        _seq.AppendCallback(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
        yield return null;
    }

    protected override void InitPanel()
    {
        // The layout x is saved as the shown position before the panel is moved offscreen to the
        // right.
        _coinRectXPos = coinRect.anchoredPosition.x;
        Utility.SetAnchorPosX(coinRect, _coinRectXPos + 300);
        UpdatePlayerCoinText();
    }

    public void UpdatePlayerCoinText()
    {
        coinText.text = "" + PlayerManager.instance.playerDisplayCoins;
        // The icon's x is minus the text width plus the icon width. For text 80 wide and an icon
        // 40 wide, the icon goes to -120.
        Utility.SetAnchorPosX(coinImageRect, (coinText.preferredWidth + coinImageRect.sizeDelta.x) * -1);
        // Completing any running hop first returns the text to its rest point, so the new hop does
        // not start from mid-air.
        coinTextRect.DOComplete();
        coinTextRect.DOJumpAnchorPos(coinTextRect.anchoredPosition, 15, 1, 0.1f);
    }
}
