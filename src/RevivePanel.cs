/*
 * Shows the revive offer after a loss, with a ten-second countdown. Opening animates the panel in
 * and then starts the countdown; watching an ad revives the player; skipping, or letting the timer
 * reach zero, closes the panel and ends the game. Open and close animations append to the _seq
 * sequence that UIPanel creates fresh before each routine. The countdown is a separate looping
 * tween on countdownRect, and the handlers pause, resume or kill it.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RevivePanel : UIPanel
{
    public RectTransform reviveRect;
    public RectTransform bottomHolderRect;
    public RectTransform podRect;
    public RectTransform countdownRect;
    [Header("UI Elements")]
    public TextMeshProUGUI reviveText;
    public Button adsButton;
    public Button skipButton;
    public Image overlayImage;

    public TextMeshProUGUI countdownText;

    /// <summary>
    /// Design-time y of the bottom holder, captured in InitPanel; the hidden position is always 500
    /// units below it.
    /// </summary>
    private float _bottomHolderYPos = 0f;
    private float _countTimer = 0f;

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        // Killing the countdown tween first keeps a still-running countdown from calling
        // ClosePanel again during this animation.
        countdownRect.DOKill();
        _seq.Append(countdownRect.DOScale(0f, 0.2f));
        _seq.Join(podRect.DOScale(0f, 0.2f));
        _seq.Join(reviveText.DOFade(0f, 0.2f));
        _seq.Join(reviveRect.DOScale(0f, 0.2f));
        _seq.Join(bottomHolderRect.DOAnchorPosY(_bottomHolderYPos - 500f, 0.2f));
        _seq.AppendCallback(() =>
        {
            if (callback != null)
                callback();
            gameObject.SetActive(false);
        });
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(Action callback)
    {
        countdownText.text = "10";
        countdownRect.localScale = Vector3.zero;

        Utility.SetImageAlpha(overlayImage, 0f);
        _seq.Append(overlayImage.DOFade(0.8f, 0.2f));
        _seq.Join(podRect.DOScale(1f, 0.2f));
        _seq.Join(reviveText.DOFade(1f, 0.2f));
        _seq.Join(reviveRect.DOScale(1f, 0.2f).SetEase(Ease.OutBack));
        _seq.Join(bottomHolderRect.DOAnchorPosY(_bottomHolderYPos, 0.2f));
        _seq.AppendCallback(() =>
        {
            if (callback != null)
                callback();

            // The countdown starts only after the open animation finishes, so the full ten seconds
            // count from a settled panel.
            StartCountdownTimer();
        });
        yield return null;
    }

    protected override void InitPanel()
    {
        adsButton.onClick.AddListener(OnClickRevive);
        skipButton.onClick.AddListener(OnClickSkipRevive);

        reviveRect.localScale = Vector3.zero;
        podRect.localScale = Vector3.zero;
        Utility.SetImageAlpha(overlayImage, 0f);

        _bottomHolderYPos = bottomHolderRect.anchoredPosition.y;
        Utility.SetAnchorPosY(bottomHolderRect, _bottomHolderYPos - 500f);

        countdownText.text = "10";
        countdownRect.localScale = Vector3.zero;

        Utility.SetTextAlpha(reviveText, 0f);
    }

    public void QuickClosePanel()
    {
        Utility.SetTextAlpha(reviveText, 0f);
        Utility.SetImageAlpha(overlayImage, 0f);
        reviveRect.localScale = Vector3.zero;
        podRect.localScale = Vector3.zero;
        Utility.SetAnchorPosY(bottomHolderRect, _bottomHolderYPos - 500f);

        gameObject.SetActive(false);
    }

    #region UI Event Handler
    private void OnClickRevive()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        // The countdown is paused while the ad shows. On failure it is toggled back to playing; on
        // success it is killed so it cannot end the game after the revive.
        countdownRect.DOPause();
        AdManager.instance.ShowAds(AdType.ReviveAds, (success) =>
        {
            if (success)
            {
                //Revive the player
                UIManager.instance.curUIState = UIState.DISABLED;
                countdownRect.DOKill();
                LevelManager.instance.RevivePlayer();
            }
            else
            {
                countdownRect.DOTogglePause();
            }
        });
    }

    private void OnClickSkipRevive()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        // Ignored while an open or close animation is running; the button sound still plays
        // because it comes before this check.
        if (_seq.IsPlaying())
            return;

        countdownRect.DOKill();

        UIManager.instance.curUIState = UIState.GAME_OVER;
        //Close the panel
        ClosePanel(() =>
        {
            LevelManager.instance.GameOver(false);
        });
    }
    #endregion

    #region Countdown Handler
    private void StartCountdownTimer()
    {
        int counter = 10;
        countdownText.text = "" + counter;
        countdownRect.localScale = Vector3.zero;

        SoundManager.instance.PlayOneShotAudio(AudioID.COUNTDOWN_TICK);
        // Each of the 10 loops scales the counter from zero to full over one second. The step
        // callback decrements counter, updates the text and resets the scale. Starting at 10, the
        // tenth step brings counter to 0, which skips the tick sound and closes the panel with a
        // game over.
        countdownRect.DOScale(1f, 1f).SetEase(Ease.OutExpo).SetLoops(10).OnStepComplete(() =>
        {
            counter--;

            if (counter > 0)
                SoundManager.instance.PlayOneShotAudio(AudioID.COUNTDOWN_TICK);

            countdownText.text = "" + counter;
            countdownRect.localScale = Vector3.zero;

            if(counter <= 0)
            {
                ClosePanel(() =>
                {
                    LevelManager.instance.GameOver(false);
                });
            }
        });
    }
    #endregion

    public override void OnAndroidBack()
    {
        OnClickSkipRevive();
    }
}
