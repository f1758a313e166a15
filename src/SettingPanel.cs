/*
 * Runs the settings screen: it toggles control mode and sound, opens credits, achievements,
 * leaderboard, store and the social page, and shows the version. The panel opens by growing its
 * rect in two steps, first to full width at the hidden height and then to full height, while the
 * back button slides in; closing plays the steps in reverse. InitPanel captures the designed sizes
 * and positions. It must run before either animation, since both read _displaySize, _xSize and
 * _backButtonXPos.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : UIPanel
{
    public RectTransform backRect;
    public RectTransform panelRect;
    public RectTransform iconHolderRect;
    [Header("UI Elements")]
    public Button controlButton;
    public Button closeButton;
    public Button soundButton;
    public Button creditButton;
    public Button achvButton;
    public Button storeButton;
    public Button facebookButton;
    public Button leaderboardButton;

    [Space]
    public Image audioImage;
    public Image storeImage;

    [Space]
    public TextMeshProUGUI controlText;
    public TextMeshProUGUI soundText;
    public TextMeshProUGUI versionText;

    /// <summary>
    /// Design-time x of the back button; the hidden position is 200 units to its left.
    /// </summary>
    private float _backButtonXPos = 0f;

    [Header("Settings")]
    public Vector2 hideSize;

    [Space]
    public Sprite audioOnSprite;
    public Sprite audioOffSprite;
    public Sprite gameCenterSprite;
    public Sprite googlePlaySprite;

    private Vector2 _displaySize = Vector2.zero;
    /// <summary>
    /// Intermediate size: the displayed width with the hidden height. For a displayed size of (600,
    /// 800) and hideSize (50, 50) it is (600, 50), so opening first widens from 50 to 600, then
    /// grows the height from 50 to 800.
    /// </summary>
    private Vector2 _xSize = Vector2.zero;

    /// <summary>
    /// Set on the first Facebook click and cleared when the app regains focus, so repeated taps
    /// before leaving the app launch the page only once.
    /// </summary>
    private bool clickedOnFacebookLink = false;

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        // Icons are hidden as soon as closing starts and shown again only in the open sequence's
        // final callback.
        iconHolderRect.gameObject.SetActive(false);
        _seq.Append(backRect.DOAnchorPosX(_backButtonXPos - 200f, 0.2f));
        _seq.Join(panelRect.DOSizeDelta(_xSize, 0.2f));
        _seq.Append(panelRect.DOSizeDelta(hideSize, 0.2f));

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
        if(CharacterManager.instance.specialGachaIndex > 0)
        {
            // The special gacha index is appended directly after the version, with no separator.
            versionText.text = "v" + Application.version + CharacterManager.instance.specialGachaIndex;
        }

        // On a freshly created sequence, Join places the width step at time zero, the same as
        // Append would.
        _seq.Join(panelRect.DOSizeDelta(_xSize, 0.2f));
        _seq.Append(panelRect.DOSizeDelta(_displaySize, 0.2f));
        SoundManager.instance.PlayOneShotAudio(AudioID.POPUP_PANEL);
        // The delayed back-button slide is joined to the height step, so it starts 0.1 s into that
        // step.
        _seq.Join(backRect.DOAnchorPosX(_backButtonXPos, 0.2f).SetDelay(0.1f));
        _seq.AppendCallback(() =>
        {
            iconHolderRect.gameObject.SetActive(true);
            if (callback != null)
                callback();
        });
        yield return null;
    }

    protected override void InitPanel()
    {
        controlText.text = PlayerManager.instance.oneTap ? "One-Tap" : "Left-Right";
        RefreshAudioIcon();
        storeImage.sprite = googlePlaySprite;
        versionText.text = "v" + Application.version;

        _backButtonXPos = backRect.anchoredPosition.x;
        Utility.SetAnchorPosX(backRect, _backButtonXPos - 200f);

        _displaySize = panelRect.sizeDelta;
        _xSize = _displaySize;
        _xSize.y = hideSize.y;
        // The panel starts collapsed to hideSize, which is where OpenPanelRoutine's first step
        // begins.
        panelRect.sizeDelta = hideSize;

        creditButton.onClick.AddListener(OnClickCreditButton);
        controlButton.onClick.AddListener(OnClickControlButton);
        closeButton.onClick.AddListener(OnClickCloseButton);
        soundButton.onClick.AddListener(OnClickSoundButton);
        achvButton.onClick.AddListener(OnClickAchievementButton);
        storeButton.onClick.AddListener(OnClickStoreButton);
        facebookButton.onClick.AddListener(OnClickFacebookButton);
        leaderboardButton.onClick.AddListener(OnClickLeaderboardButton);

        iconHolderRect.gameObject.SetActive(false);
    }

    #region UI Event Handler
    private void OnClickControlButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        PlayerManager.instance.oneTap = !PlayerManager.instance.oneTap;
        PlayerManager.instance.UpdatePlayerControl();
        controlText.text = PlayerManager.instance.oneTap ? "One-Tap" : "Left-Right";
    }

    private void OnClickCloseButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CANCEL_BUTTON);
        // Close and credit actions are ignored while an animation plays, so a running open or
        // close is not cut short by another ClosePanel.
        if (_seq.IsPlaying())
            return;

        ClosePanel(() =>
        {
            UIManager.instance.ShowMainMenu();
        });
    }

    private void OnClickSoundButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        // Toggles mute from SoundManager's current state rather than a local flag, then redraws
        // the icon and label from that state.
        if (SoundManager.instance.IsMuted())
            SoundManager.instance.UnmuteSound();
        else
            SoundManager.instance.MuteSound();

        RefreshAudioIcon();
    }

    private void OnClickCreditButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);

        if (_seq.IsPlaying())
            return;

        // The UI state is set to credits immediately, while the credit page itself is shown only
        // after the close animation ends.
        UIManager.instance.curUIState = UIState.CREDITS;

        ClosePanel(() =>
        {
            UIManager.instance.ShowCreditPage();
        });
    }

    private void OnClickAchievementButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        SocialManager.instance.ShowNativeAchievement(null);
    }

    private void OnClickStoreButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        SocialManager.instance.VisitPlayStore();
    }

    private void OnClickLeaderboardButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        SocialManager.instance.ShowNativeLeaderboard(null);
    }

    private void OnClickFacebookButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (clickedOnFacebookLink)
            return;

        clickedOnFacebookLink = true;
        SocialManager.instance.VisitFacebookPage();
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
            clickedOnFacebookLink = false;
    }
    #endregion

    public override void OnAndroidBack()
    {
        OnClickCloseButton();
    }

    private void RefreshAudioIcon()
    {
        bool isMuted = SoundManager.instance.IsMuted();
        audioImage.sprite = isMuted ? audioOffSprite : audioOnSprite;
        soundText.text = isMuted ? "Sound: Off" : "Sound: On";
    }
}
