
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : UIPanel
{
    [Header("UI Elements")]
    public Button resumeButton;
    public Button quitButton;
    public Image pauseOverlay;
    public TextMeshProUGUI pauseText;
    public TextMeshProUGUI coundownText;

    [Space]
    public RectTransform resumeRect;
    public RectTransform quitRect;
    public RectTransform countdownTextRect;
    public RectTransform panelRect;

    [Header("Settings")]
    public Vector2 _hideSize;
    private Vector2 _displaySize, _xSize;

    protected override void InitPanel()
    {
        resumeButton.onClick.AddListener(OnClickResume);
        quitButton.onClick.AddListener(OnClickQuit);

        pauseOverlay.SetImageAlpha(0);
        resumeRect.gameObject.SetActive(false);
        quitRect.gameObject.SetActive(false);

        _displaySize = panelRect.sizeDelta;
        _xSize = _displaySize;
        _xSize.y = _hideSize.y;

    }

    public override IEnumerator ClosePanelRoutine(System.Action callback)
    {
        pauseOverlay.SetImageAlpha(0);
        panelRect.gameObject.SetActive(false);
        resumeRect.gameObject.SetActive(false);
        quitRect.gameObject.SetActive(false);
        _seq.AppendCallback(() =>
        {
            callback?.Invoke();
            gameObject.SetActive(false);

        });
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(System.Action callback)
    {
        panelRect.sizeDelta = _hideSize;
        panelRect.gameObject.SetActive(true);
        _seq.Append(pauseOverlay.DOFade(0.9f, 0.2f));
        _seq.Join(panelRect.DOSizeDelta(_xSize, 0.2f, false));
        _seq.Append(panelRect.DOSizeDelta(_displaySize, 0.2f, false));

        SoundManager.instance.PlayOneShotAudio(AudioID.POPUP_PANEL);

        _seq.AppendCallback(() =>
        {
            resumeRect.gameObject.SetActive(true);
            quitRect.gameObject.SetActive(true);
        });
        _seq.AppendCallback(() =>
        {
            callback?.Invoke();

        });
        yield return null;
    }

    private void OnClickResume()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        UIManager.instance.curUIState = UIState.DISABLED;
        ClosePanel();
        UIManager.instance.StartCountdown(() =>
        {
            UIManager.instance.curUIState = UIState.IN_GAME;
            LevelManager.instance.ResumeGame();
        }, false);
    }

    private void OnClickQuit()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        LevelManager.instance.QuitGame();

    }

    public override void OnAndroidBack()
    {
        OnClickResume();
    }
}
