using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanel : UIPanel
{

    public RectTransform titleRect;
    public RectTransform bounceTitleRect;
    public RectTransform aheadTitleRect;
    public RectTransform titleRockRect;
    public RectTransform charImageRect;
    public RectTransform settingRect;
    public RectTransform shopRect;
    public RectTransform charSelectRect;
    public RectTransform playButtonRect;

    [Header("UI Elements")]
    public Button startGameButton;
    public Button settingButton;
    public Button shopButton;
    public Button charSelectButton;
    public Image chosenCharImage;

    // Other attribute
    private Vector2 titlePos;
    private float settingYPos;
    private float shopYPos;
    private float charSelectYPos;
    private float playButtonYPos;
    private bool _firstTime = true;
    private bool _signingIn = true;
    private LastClickedButton _lastButton;

    public enum LastClickedButton
    {
        PLAY,
        SETTING,
        SHOP,
        CHARACTER
    }

    protected override void InitPanel()
    {
        _firstTime = true;
        startGameButton.onClick.AddListener(OnClickStartGame);
        settingButton.onClick.AddListener(OnClickSettingButton);
        shopButton.onClick.AddListener(OnClickShopButton);
        charSelectButton.onClick.AddListener(OnClickCharacterButton);

        // Setting positions
        settingYPos = settingRect.anchoredPosition.y;
        titlePos = titleRect.anchoredPosition;
        shopYPos = shopRect.anchoredPosition.y;
        charSelectYPos = charSelectRect.anchoredPosition.y;
        playButtonYPos = playButtonRect.anchoredPosition.y;
        titleRect.SetAnchorPosY(0);
        shopRect.SetAnchorPosY(shopYPos - 1000);
        settingRect.SetAnchorPosY(settingYPos - 1000);
        charSelectRect.SetAnchorPosY(charSelectYPos - 1000);
        playButtonRect.SetAnchorPosY(playButtonYPos - 1000);
        charImageRect.localScale = Vector3.zero;


        // Setting bounce title
        bounceTitleRect.gameObject.SetActive(false);
        aheadTitleRect.gameObject.SetActive(false);
        bounceTitleRect.localScale = Vector3.one * 2;
        aheadTitleRect.localScale = Vector3.one * 2;
        titleRockRect.localScale = Vector3.zero;

        // Chosen character image
        chosenCharImage.sprite = CharacterManager.instance.GetCurrentCharSprite();
    }

    public override IEnumerator ClosePanelRoutine(System.Action callback)
    {

        // Set up ui
        _seq.Append(titleRect.DOAnchorPosY(titlePos.y + 1000, 0.5f, false));


        if (_lastButton == LastClickedButton.CHARACTER)
        {
            _seq.Join(charSelectRect.DOAnchorPosY(charSelectYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(shopRect.DOAnchorPosY(shopYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(settingRect.DOAnchorPosY(settingYPos - 1000, 0.5f, false));
            _seq.Join(playButtonRect.DOAnchorPosY(playButtonYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(charImageRect.DOScale(1, 0.5f));

        }
        else if (_lastButton == LastClickedButton.SETTING)
        {
            _seq.Join(settingRect.DOAnchorPosY(settingYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(charSelectRect.DOAnchorPosY(charSelectYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(shopRect.DOAnchorPosY(shopYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(playButtonRect.DOAnchorPosY(playButtonYPos - 1000, 0.5f, false).SetDelay(0.1f));

        }
        else if (_lastButton == LastClickedButton.SHOP)
        {
            _seq.Join(shopRect.DOAnchorPosY(shopYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(charSelectRect.DOAnchorPosY(charSelectYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(settingRect.DOAnchorPosY(settingYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(playButtonRect.DOAnchorPosY(playButtonYPos - 1000, 0.5f, false).SetDelay(0.1f));

        }
        else if (_lastButton == LastClickedButton.PLAY)
        {
            _seq.Join(playButtonRect.DOAnchorPosY(playButtonYPos - 1000, 0.5f, false));
            _seq.Join(shopRect.DOAnchorPosY(shopYPos - 1000, 0.5f, false).SetDelay(0.1f));
            _seq.Join(charSelectRect.DOAnchorPosY(charSelectYPos - 1000, 0.5f, false));
            _seq.Join(settingRect.DOAnchorPosY(settingYPos - 1000, 0.5f, false));
        }

        _seq.AppendCallback(() =>
        {
            callback?.Invoke();
            gameObject.SetActive(false);

        });
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(System.Action callback)
    {
        // Setting chosen character image
        chosenCharImage.sprite = CharacterManager.instance.GetCurrentCharSprite();
        if (_firstTime)
        {

            _firstTime = false;

            _seq.Append(titleRockRect.DOScale(1, 0.4f).SetEase(Ease.OutBack));
            _seq.AppendCallback(() => bounceTitleRect.gameObject.SetActive(true));
            _seq.Join(bounceTitleRect.DOScale(1, 0.3f).SetEase(Ease.OutExpo).OnPlay(() => SoundManager.instance.PlayOneShotAudio(AudioID.TITLE_SMASHING)));
            _seq.Join(titleRockRect.DOShakeRotation(0.2f, Vector3.forward * 90, 100, 90, true));

            _seq.AppendCallback(() => aheadTitleRect.gameObject.SetActive(true));
            _seq.Join(aheadTitleRect.DOScale(1, 0.3f).SetEase(Ease.OutExpo).OnPlay(() => SoundManager.instance.PlayOneShotAudio(AudioID.TITLE_SMASHING)));
            _seq.Join(titleRockRect.DOShakeRotation(0.2f, Vector3.forward * 90, 100, 90, true));

            SocialManager.instance.LoginPlayGames((bool success) =>
            {
                _signingIn = false;
            }, true);
            while (_signingIn)
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.5f);

            UIManager.instance.ShowMainMenu();

        }

        SoundManager.instance.PlayOneShotAudio(AudioID.MAIN_UI_WHOOSH);
        _seq.Append(titleRect.DOAnchorPosY(titlePos.y, 0.5f, false));
        _seq.Join(charImageRect.DOScale(0.8f, 0.5f));
        _seq.Join(playButtonRect.DOAnchorPosY(playButtonYPos, 0.5f, false).SetDelay(0.1f));
        _seq.Join(charSelectRect.DOAnchorPosY(charSelectYPos, 0.5f, false).SetDelay(0.1f).SetEase(Ease.OutBack, 0.8f));
        _seq.Join(settingRect.DOAnchorPosY(settingYPos, 0.5f, false).SetDelay(0.1f).SetEase(Ease.OutBack, 0.8f));
        _seq.Join(shopRect.DOAnchorPosY(shopYPos, 0.5f, false).SetEase(Ease.OutBack, 0.8f));

        // Comfirmation prompt for store rating
        if (PlayerPrefs.GetInt("StoreRating", 0) == 3)
        {
            UIManager.instance.ShowComfirmationPanel("Rate Us Now", (bool success) =>
            {
                MainManager.instance.OpenStoreRating(success);
            });
        }

        _seq.AppendCallback(() =>
        {
            callback?.Invoke();
        });
        yield return null;
    }


    public void HideCharacter()
    {
        charImageRect.DOComplete();
        charImageRect.DOAnchorPosX(1000, 0.5f, false);
    }

    public void ShowCharacter()
    {
        charImageRect.DOComplete();
        charImageRect.DOAnchorPosX(0, 0.5f, false);
    }
    private void OnClickStartGame()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.PLAY_BUTTON);
        if (_seq.IsPlaying()) return;
        _lastButton = LastClickedButton.PLAY;
        LevelManager.instance.StartGame();
    }

    private void OnClickSettingButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.SETTINGS;
        _lastButton = LastClickedButton.SETTING;
        HideCharacter();
        ClosePanel(() =>
        {
            UIManager.instance.OpenSettingPanel();

        });


    }
    private void OnClickShopButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.SHOP;
        _lastButton = LastClickedButton.SHOP;
        HideCharacter();
        ClosePanel(() =>
        {
            UIManager.instance.OpenShopPanel();
        });

    }

    private void OnClickCharacterButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.CHARACTER;
        _lastButton = LastClickedButton.CHARACTER;
        ClosePanel(() =>
        {
            UIManager.instance.OpenCharacterPanel();


        });

    }

    public override void OnAndroidBack()
    {
        UIManager.instance.ShowComfirmationPanel("Your friends need you.\nAre you sure you want to abandon them?", (res) =>
        {
            if (res)
            {
                SaveGameManager.instance.SaveGame();
                MainManager.instance.QuitGame();

            }
            else
            {
                UIManager.instance.curUIState = UIState.MAIN;
                UIManager.instance.promptPanel.ClosePanel();
            }

        });
    }


}
