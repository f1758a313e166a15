/*
 * Runs the in-game HUD: score text, coin panel, pause button and a power-up panel it forwards
 * calls to. The coin panel parks at Y 100 and the pause button at X 80, and they move with 0.2s
 * DOTween slides. InitPanel caches the coin panel's resting Y in _coinYPos for ShowCoinUI to
 * return to. Pause and Android back both go through OnClickPause, which is ignored while _seq is
 * playing.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InGamePanel : UIPanel
{
    public RectTransform curScoreRect, coinPanelRect, coinRect, coinTextRect, pauseRect;
    [Header("UI Elements")]
    public TextMeshProUGUI curScoreText, coinText;
    public Button pauseButton;
    public PowerUpPanel powerUpPanel;
    private float _coinYPos;
    private bool _isCoinRectShown;

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        _isCoinRectShown = false;
        // Jumps any running coin tween to its end, so none is left mid-move when the object is
        // deactivated after the pause button slides out.
        coinPanelRect.DOComplete();
        pauseRect.DOAnchorPosX(80f, 0.2f).OnComplete(() => { callback?.Invoke(); gameObject.SetActive(false); });
        yield return null;
    }

    protected override void InitPanel()
    {
        curScoreText.text = "0";
        Utility.SetTextAlpha(curScoreText, 0f);
        _coinYPos = coinPanelRect.anchoredPosition.y;
        pauseButton.onClick.AddListener(OnClickPause);
        powerUpPanel.InitPowerUpPanel();
        Utility.SetAnchorPosY(coinPanelRect, 100f);
        Utility.SetAnchorPosX(pauseRect, 80f);
        _isCoinRectShown = false;
    }

    public override IEnumerator OpenPanelRoutine(Action callback)
    {
        _isCoinRectShown = false;
        pauseRect.DOAnchorPosX(-80f, 0.2f);
        // The coin panel stays parked on open and only appears through ShowCoinUI. The callback
        // waits for the score to reach 0.25 alpha.
        coinPanelRect.DOAnchorPosY(100f, 0.2f);
        curScoreText.DOFade(0.25f, 0.2f).OnComplete(() => { callback?.Invoke(); });
        yield return null;
    }

    public void ResetPanel()
    {
        UpdateScoreText(0);
        UpdateCoinText();
        coinPanelRect.DOComplete();
        Utility.SetAnchorPosY(coinPanelRect, 100f);
    }

    public void UpdateScoreText(int curScore)
    {
        // Completing the previous punch first keeps fast score changes from stacking scale onto a
        // half-finished punch.
        curScoreRect.DOComplete();
        curScoreRect.DOPunchScale(Vector3.one * 0.8f, 0.2f, 1, 0.5f);
        curScoreText.text = curScore.ToString("0");
    }

    public void UpdateCoinText()
    {
        coinTextRect.DOComplete();
        // The jump targets the current position, so the text bounces 5 units once and lands where
        // it started.
        coinTextRect.DOJumpAnchorPos(coinTextRect.anchoredPosition, 5f, 1, 0.2f);
        coinText.text = string.Empty + PlayerManager.instance.inGameCoinDisplay;
    }

    public void ShowCoinUI()
    {
        // DOKill stops a running hide, including one still in its 1s delay, without snapping it to
        // its end, so the slide back starts from where the panel is.
        coinPanelRect.DOKill();
        coinPanelRect.DOAnchorPosY(_coinYPos, 0.2f);
    }

    public void HideCoinUI()
    {
        // Hides only once all coins are reached. The 1s delay keeps the counter visible briefly,
        // and ShowCoinUI can cancel the hide during that delay.
        if (!PlayerManager.instance.AllCoinsReached()) return;
        coinPanelRect.DOComplete();
        coinPanelRect.DOAnchorPosY(100f, 0.2f).SetDelay(1f);
    }

    public void ResetPowerUpPanel() => powerUpPanel.ResetPowerUpPanel();
    public void SetUpPowerBar(PowerUpType power) => powerUpPanel.SetUpPowerUpForNewPower(power);
    public void UpdatePowerUpIndicator() => powerUpPanel.UpdatePowerUpStars();

    private void OnClickPause()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.PAUSED;
        LevelManager.instance.PauseGame();
    }

    public override void OnAndroidBack() => OnClickPause();
}
