/*
 * Runs a 3-2-1 countdown overlay. Each digit is shown at full scale with a countdown sound, then
 * shrinks to zero over one second, and each tween's completion starts the next digit, so the whole
 * countdown takes about three seconds. After "1" it sets the UI state to disabled, runs the
 * caller's callback, plays the revive sound if asked, and hides itself. InitializePanel resets the
 * panel to hidden at full scale.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CountdownPanel : MonoBehaviour
{

    public GameObject overlay;
    public RectTransform countdownRect;
    public TMPro.TextMeshProUGUI countdownText;

    public void InitializePanel()
    {
        gameObject.SetActive(false);
        countdownRect.localScale = Vector3.one;
    }

    public void StartCountdown(Action callback, bool isRevive)
    {
        gameObject.SetActive(true);
        // Killing the rect's tweens stops a shrink left running from an earlier start. Its
        // completion then never fires, so the old chain cannot run its callback alongside the new
        // one.
        countdownRect.DOKill();
        countdownRect.localScale = Vector3.one;
        SoundManager.instance.PlayOneShotAudio(AudioID.RESUME_COUNTDOWN);
        countdownText.text = "3";
        countdownRect.DOScale(0, 1).SetEase(Ease.InExpo).OnComplete(() =>
        {
            SoundManager.instance.PlayOneShotAudio(AudioID.RESUME_COUNTDOWN);
            countdownRect.localScale = Vector3.one;
            countdownText.text = "2";
            countdownRect.DOScale(0, 1).SetEase(Ease.InExpo).OnComplete(() =>
            {
                SoundManager.instance.PlayOneShotAudio(AudioID.RESUME_COUNTDOWN);
                countdownRect.localScale = Vector3.one;
                countdownText.text = "1";
                countdownRect.DOScale(0, 1).SetEase(Ease.InExpo).OnComplete(() =>
                {
                    UIManager.instance.curUIState = UIState.DISABLED;
                    if (callback != null)
                    {
                        callback();
                    }

                    if (isRevive)
                    {
                        SoundManager.instance.PlayOneShotAudio(AudioID.REVIVE_PLAYER);
                    }

                    gameObject.SetActive(false);
                });
            });
        });
    }
}
