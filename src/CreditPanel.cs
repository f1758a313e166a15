/*
 * Builds one credit item per entry in the credit settings and stacks them in a column. Opening
 * slides the items and the back button in from the left, and closing slides them back out, using
 * the inherited _seq sequence. The open and close routines rely on InitPanel having already filled
 * the item list and stored the back button's resting x.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditPanel : UIPanel
{

    public CreditSettings creditSetting;
    public CreditItem creditItemPrefab;
    public RectTransform creditHolder;
    public RectTransform backButtonRect;

    [Header("UI Elements")]

    public Button backButton;

    private float _backButtonXPos;
    private List<CreditItem> creditRectList = new List<CreditItem>();

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        // The back button moves 200 units left of its resting x, and every item is joined to that
        // step to move offscreen at -1000 after a 0.1s delay.
        _seq.Append(backButtonRect.DOAnchorPosX(_backButtonXPos - 200, 0.2f));
        for (int i = creditRectList.Count - 1; i >= 0; i--)
        {
            _seq.Join(creditRectList[i].rectTransform.DOAnchorPosX(-1000, 0.2f).SetDelay(0.1f));
        }
        // Appended after the joined slides, so the callback and deactivation wait until every
        // slide-out finishes.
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
        for (int i = 0; i < creditRectList.Count; i++)
        {
            // Each item is joined to the same step, so all items slide to x 0 together rather than
            // one after another.
            _seq.Join(creditRectList[i].rectTransform.DOAnchorPosX(0, 0.2f).SetDelay(0.1f));
        }
        _seq.Join(backButtonRect.DOAnchorPosX(_backButtonXPos, 0.2f).SetDelay(0.1f));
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
        _backButtonXPos = backButtonRect.anchoredPosition.x;
        backButton.onClick.AddListener(OnClickBackButton);

        for (int i = 0; i < creditSetting.creditDataList.Count; i++)
        {
            GameObject itemObj = Instantiate(creditItemPrefab.gameObject);
            itemObj.transform.SetParent(creditHolder);
            itemObj.transform.localScale = Vector3.one;
            CreditItem item = itemObj.GetComponent<CreditItem>();
            item.InitCredits(creditSetting.creditDataList[i]);
            creditRectList.Add(item);
        }

        // Items are stacked downward with a 20-unit gap between them. For heights 100 and 60, the
        // items sit at y 0 and y -120, curYPos ends at -200, and the holder's height is set to
        // 200.
        float curYPos = 0;
        for (int i = 0; i < creditRectList.Count; i++)
        {
            Utility.SetAnchorPosY(creditRectList[i].rectTransform, curYPos);
            curYPos -= creditRectList[i].GetPreferredHeight;
            curYPos -= 20;
            // Items start at the same offscreen x that closing sends them to, so the first open
            // slides them in.
            Utility.SetAnchorPosX(creditRectList[i].rectTransform, -1000);
        }

        Utility.SetYDeltaSize(creditHolder, -curYPos);
    }

    private void OnClickBackButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CANCEL_BUTTON);
        // The cancel sound plays before this check, so a click while a slide is running still
        // sounds but is ignored.
        if (_seq.IsPlaying())
        {
            return;
        }

        UIManager.instance.curUIState = UIState.SETTINGS;
        // The settings panel opens only after the close sequence has finished.
        ClosePanel(() =>
        {
            UIManager.instance.OpenSettingPanel();
        });
    }

    public override void OnAndroidBack()
    {
        OnClickBackButton();
    }
}
