using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PromptPanel : UIPanel
{

    [Header("UI Elements")]
    public Image overlay;
    public TextMeshProUGUI infoText;
    public TextMeshProUGUI promptText, textHeightGetter;
    public Button closeButton, declineButton, acceptButton;
    public GameObject infoButtonHolder, comfirmButtonHolder;

    [Space]
    public GameObject otherPanel, promptPanel;

    [Space]
    public RectTransform infoPanelRect;

    [Header("Settings")]
    public Vector2 _hideSize;
    private Vector2 _displaySize, _xSize, _ySize;
    private PromptType _promptType;
    private System.Action<bool> _storedCallback;

    public override IEnumerator ClosePanelRoutine(System.Action callback)
    {
        comfirmButtonHolder.SetActive(false);
        infoButtonHolder.SetActive(false);

        _seq.Append(overlay.DOFade(0, 0.2f));
        _seq.Join(infoText.DOFade(0, 0.2f));
        _seq.Join(promptText.DOFade(0, 0.2f));

        _seq.Join(infoPanelRect.DOSizeDelta(_xSize, 0.2f, false).SetDelay(0.1f));
        _seq.Append(infoPanelRect.DOSizeDelta(_hideSize, 0.2f, false));

        _seq.AppendCallback(() =>
        {
            callback?.Invoke();
            gameObject.SetActive(false);

        });
        yield return null;
    }

    public override IEnumerator OpenPanelRoutine(System.Action callback)
    {
        infoPanelRect.localScale = Vector3.one;
        infoPanelRect.sizeDelta = _hideSize;
        infoPanelRect.gameObject.SetActive(true);
        _seq.Append(overlay.DOFade(0.5f, 0.2f));
        _seq.Join(infoPanelRect.DOSizeDelta(_xSize, 0.2f, false));
        _seq.Append(infoPanelRect.DOSizeDelta(_displaySize, 0.2f, false));
        _seq.Join(promptText.DOFade(1, 0.2f).SetDelay(0.18f));
        _seq.Join(infoText.DOFade(1, 0.2f).SetDelay(0.18f));

        _seq.AppendCallback(() =>
        {
            if (_promptType == PromptType.COMFIRMATION)
            {
                comfirmButtonHolder.SetActive(true);
                infoButtonHolder.SetActive(false);
            }
            else if (_promptType == PromptType.INFO)
            {
                comfirmButtonHolder.SetActive(false);
                infoButtonHolder.SetActive(true);
            }
            else if (_promptType == PromptType.PROMPT)
            {
                _storedCallback(true);
            }
            callback?.Invoke();

        });
        yield return null;
    }

    protected override void InitPanel()
    {
        closeButton.onClick.AddListener(OnClickCloseInfo);
        declineButton.onClick.AddListener(OnClickDecline);
        acceptButton.onClick.AddListener(OnClickAccept);
        promptText.SetTextAlpha(0);
        overlay.SetImageAlpha(0);
        infoText.SetTextAlpha(0);

        _displaySize = infoPanelRect.sizeDelta;
        _xSize = _displaySize;
        _xSize.y = _hideSize.y;

        comfirmButtonHolder.SetActive(false);
        infoButtonHolder.SetActive(false);

    }

    public void SetUpPanel(PromptType type, string info, System.Action<bool> resCallback)
    {
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        comfirmButtonHolder.SetActive(false);
        infoButtonHolder.SetActive(false);
        _promptType = type;
        _storedCallback = resCallback;
        textHeightGetter.text = info;
        if (type == PromptType.PROMPT)
        {
            promptPanel.SetActive(true);
            otherPanel.SetActive(false);
            promptText.text = info;
            _displaySize.y = textHeightGetter.preferredHeight + 300;
        }
        else
        {
            promptPanel.SetActive(false);
            otherPanel.SetActive(true);
            infoText.text = info;

            _displaySize.y = textHeightGetter.preferredHeight + 300;
        }
        infoPanelRect.sizeDelta = _hideSize;
        gameObject.SetActive(false);
        transform.localScale = Vector3.one;
    }

    private void OnClickCloseInfo()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        if (_seq.IsPlaying()) return;
        ClosePanel(() =>
        {
            _storedCallback?.Invoke(true);
        });
    }

    private void OnClickDecline()
    {
        if (_seq.IsPlaying()) return;
        SoundManager.instance.PlayOneShotAudio(AudioID.CANCEL_BUTTON);
        ClosePanel(() =>
        {
            _storedCallback?.Invoke(false);
        });
    }

    private void OnClickAccept()
    {
        if (_seq.IsPlaying()) return;
        SoundManager.instance.PlayOneShotAudio(AudioID.GENERAL_BUTTON);
        ClosePanel(() =>
        {
            _storedCallback?.Invoke(true);
        });
    }

    public override void OnAndroidBack()
    {
        if (_promptType == PromptType.COMFIRMATION)
        {
            OnClickDecline();
        }
        else if (_promptType == PromptType.INFO)
        {
            OnClickCloseInfo();
        }
    }
}
