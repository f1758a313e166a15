/*
 * Runs the end-of-round screen. SetUpPanel resets the layout, fills the score texts, picks which
 * offer items appear and picks two random statistics. OpenPanelRoutine then animates the screen in
 * by adding tweens to the _seq sequence inherited from UIPanel. InitPanel caches the resting
 * positions and show size that both routines tween back to, so it has to run before either of
 * them. Retry, home and Android back leave through UIManager and LevelManager, and are ignored
 * while _seq is still playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : UIPanel
{
    public RectTransform gameOverPanelRect, bottomHolderRect;
    [Header("UI Elements")]
    public Image overlay;
    public Button retryButton, homeButton;
    public List<GameOverItemPanel> gameOverItemList = new List<GameOverItemPanel>();
    public TextMeshProUGUI hiScoreText, curScoreText, scoreTypeText, statsText;
    [Header("Settings")]
    public Vector2 panelHideSize;
    /// <summary>
    /// Number of SetUpPanel calls between free-coin offers; it is copied into _freeCoinCounter at
    /// init and again each time that offer is shown.
    /// </summary>
    public int freeCoinsDisplay = 5;
    private int _thirdItemDisplayCounter = 0, _freeCoinCounter = 5;
    private float _panelRectYPos;
    /// <summary>
    /// _xSize pairs the show width with the hidden height; the open animation passes through this
    /// size.
    /// </summary>
    private Vector2 _panelShowSize, _xSize;
    private float _bottomHolderYPos;

    protected override void InitPanel()
    {
        _freeCoinCounter = freeCoinsDisplay;
        retryButton.onClick.AddListener(OnClickRetryButton);
        homeButton.onClick.AddListener(OnClickHomeButton);
        _panelRectYPos = gameOverPanelRect.anchoredPosition.y;
        _bottomHolderYPos = bottomHolderRect.anchoredPosition.y;
        _panelShowSize = gameOverPanelRect.sizeDelta;
        _xSize = _panelShowSize;
        _xSize.y = panelHideSize.y;
        // The bottom holder starts 500 units below its resting Y and the items start at zero
        // scale, the same pose ClosePanelRoutine leaves them in, so the first open animates like
        // every later one.
        Utility.SetAnchorPosY(bottomHolderRect, _bottomHolderYPos - 500f);
        Utility.SetTextAlpha(hiScoreText, 0f);
        Utility.SetTextAlpha(curScoreText, 0f);
        for (int a = 0; a < gameOverItemList.Count; a++)
        {
            gameOverItemList[a].rectTransform.localScale = Vector3.zero;
            gameOverItemList[a].InitItemPanel();
        }
    }

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        // Append starts a step after the previous one and Join runs with the last appended step,
        // so the overlay fade, 800-unit lift, bottom drop and item shrink all share one 0.2s step
        // before the callback deactivates the object.
        _seq.Append(overlay.DOFade(0f, 0.2f));
        _seq.Join(gameOverPanelRect.DOAnchorPosY(_panelRectYPos + 800f, 0.2f));
        _seq.Join(bottomHolderRect.DOAnchorPosY(_bottomHolderYPos - 500f, 0.2f));
        for (int a = 0; a < gameOverItemList.Count; a++) _seq.Join(gameOverItemList[a].rectTransform.DOScale(0f, 0.2f));
        _seq.AppendCallback(() => { callback?.Invoke(); gameObject.SetActive(false); });
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(Action callback)
    {
        // Two sequential size steps: first the width grows while the height stays hidden, then the
        // height grows to full while the bottom holder rises back.
        _seq.Append(gameOverPanelRect.DOSizeDelta(_xSize, 0.2f));
        _seq.Append(gameOverPanelRect.DOSizeDelta(_panelShowSize, 0.2f));
        _seq.Join(bottomHolderRect.DOAnchorPosY(_bottomHolderYPos, 0.2f));
        // Texts and items come in together after the panel has opened. The 0.1s delays place the
        // score, stats and high score behind the score-type label, and OutBack makes the items
        // overshoot slightly.
        _seq.Append(scoreTypeText.DOFade(1f, 0.2f));
        _seq.Join(curScoreText.DOFade(1f, 0.2f).SetDelay(0.1f));
        _seq.Join(statsText.DOFade(1f, 0.2f).SetDelay(0.1f));
        _seq.Join(hiScoreText.DOFade(1f, 0.2f).SetDelay(0.1f));
        for (int a = 0; a < gameOverItemList.Count; a++) _seq.Join(gameOverItemList[a].rectTransform.DOScale(1f, 0.2f).SetEase(Ease.OutBack));
        _seq.AppendCallback(() => { callback?.Invoke(); });
        yield return null;
    }

    public void SetUpPanel()
    {
        // Decremented before SetUpItemPanels reads it. With freeCoinsDisplay 5 and no free coins,
        // the fifth call reaches 0 and shows the FREE_COIN offer.
        _freeCoinCounter--;
        // Restores the collapsed size and the resting Y, which undoes the 800-unit lift from
        // ClosePanelRoutine, and zeroes the text alphas so the open sequence can fade them in.
        gameOverPanelRect.sizeDelta = panelHideSize;
        Utility.SetAnchorPosY(gameOverPanelRect, _panelRectYPos);
        SetUpItemPanels();
        Utility.SetImageAlpha(overlay, 1f);
        Utility.SetTextAlpha(hiScoreText, 0f);
        Utility.SetTextAlpha(curScoreText, 0f);
        Utility.SetTextAlpha(scoreTypeText, 0f);
        Utility.SetTextAlpha(statsText, 0f);
        hiScoreText.text = "HISCORE: <color=white>" + PlayerManager.instance.highScore;
        curScoreText.text = string.Empty + PlayerManager.instance.curScore;
        scoreTypeText.text = LevelManager.instance.IsNewHighScore ? "NEW HIGHSCORE" : "SCORE";
        PopulateStatsText();
    }

    private void OnClickRetryButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        // The click sound plays even when the press is then ignored because _seq is still running.
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.IN_GAME;
        LevelManager.instance.RestartGame();
    }

    private void OnClickHomeButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.MAIN;
        LevelManager.instance.GoToHome();
    }

    private void SetUpItemPanels()
    {
        // Slot 0 holds the coin offer and slot 1 the ads offer; only the slots added to
        // showedItems get positioned at the end.
        for (int a = 0; a < gameOverItemList.Count; a++) gameOverItemList[a].gameObject.SetActive(false);
        List<RectTransform> showedItems = new List<RectTransform>();

        // While free coins are available the counter is not reset, so it can drop below zero. The
        // free-coin offer then appears on the first later call without free coins.
        if (PlayerManager.instance.HaveFreeCoins())
        {
            gameOverItemList[0].SetUpItemPanel(GameOverItemType.TIMER_COIN);
            showedItems.Add(gameOverItemList[0].rectTransform);
        }
        else if (_freeCoinCounter <= 0)
        {
            _freeCoinCounter = freeCoinsDisplay;
            gameOverItemList[0].SetUpItemPanel(GameOverItemType.FREE_COIN);
            showedItems.Add(gameOverItemList[0].rectTransform);
        }

        if (PlayerManager.instance.HaveAdsCoins())
        {
            gameOverItemList[1].SetUpItemPanel(GameOverItemType.ADS);
            showedItems.Add(gameOverItemList[1].rectTransform);
        }
        else if (UnityEngine.Random.value > 0.5f)
        {
            gameOverItemList[1].SetUpItemPanel(GameOverItemType.LOCKED_ADS);
            showedItems.Add(gameOverItemList[1].rectTransform);
        }

        // Fallback when neither slot got an item. Half the time slot 1 shows a locked timer coin,
        // and a further coin flip adds locked ads in slot 0. Otherwise slot 0 shows locked ads,
        // and slot 1 gets the extra item only if a social platform is unvisited. Each branch adds
        // at least one item.
        if (showedItems.Count <= 0)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                if (UnityEngine.Random.value > 0.5f)
                {
                    gameOverItemList[0].SetUpItemPanel(GameOverItemType.LOCKED_ADS);
                    showedItems.Add(gameOverItemList[0].rectTransform);
                }
                gameOverItemList[1].SetUpItemPanel(GameOverItemType.LOCKED_TIMER_COIN);
                showedItems.Add(gameOverItemList[1].rectTransform);
            }
            else
            {
                gameOverItemList[0].SetUpItemPanel(GameOverItemType.LOCKED_ADS);
                showedItems.Add(gameOverItemList[0].rectTransform);
                if (SocialManager.instance.HaveUnvisitedSocialPlatform())
                {
                    gameOverItemList[1].SetUpExtraItemPanel();
                    showedItems.Add(gameOverItemList[1].rectTransform);
                }
            }
        }

        // One item is centred at x 0. Two items go to x 150 and -150, with the first one added on
        // the positive side. All sit at y -280.
        if (showedItems.Count == 1) showedItems[0].anchoredPosition = new Vector2(0f, -280f);
        else if (showedItems.Count == 2)
        {
            showedItems[0].anchoredPosition = new Vector2(150f, -280f);
            showedItems[1].anchoredPosition = new Vector2(-150f, -280f);
        }
    }

    private void PopulateStatsText()
    {
        statsText.text = string.Empty;
        // Picks two different statistics. A draw equal to the previous one is retried, and the
        // second accepted draw adds the line break and ends the loop. Example: draws 2, 2, 5 give
        // TAP COUNT and then COINS COLLECTED on two lines.
        int previousStat = -1;
        bool pickedTwo = false;
        while (!pickedTwo)
        {
            // Integer Range excludes the upper bound, so it yields 0 to 5, one value per branch
            // below.
            int randNum = UnityEngine.Random.Range(0, 6);
            if (previousStat == randNum) continue;
            if (previousStat >= 0)
            {
                statsText.text += "\n";
                pickedTwo = true;
            }
            previousStat = randNum;
            if (randNum == 0) statsText.text += "WALL BOUNCE: " + GameplayStatisticManager.instance.BounceCount;
            else if (randNum == 1) statsText.text += "ENEMIES KILLED: " + GameplayStatisticManager.instance.EnemeyKilled;
            else if (randNum == 2) statsText.text += "TAP COUNT: " + GameplayStatisticManager.instance.TapCount;
            else if (randNum == 3) statsText.text += "NEAR MISSES:" + GameplayStatisticManager.instance.NearMissed;
            else if (randNum == 4) statsText.text += "TIME PLAYED: " + Utility.FormatStringForTimeSpanWithLetters(GameplayStatisticManager.instance.GamePlayDuration);
            else if (randNum == 5) statsText.text += "COINS COLLECTED: " + GameplayStatisticManager.instance.CoinCollected;
        }
    }

    public override void OnAndroidBack() => OnClickHomeButton();
}
