/*
 * Builds the shop from IAPManager's item list and slides the items and back button in and out.
 * Items are created once: in InitPanel if the list is already filled, otherwise on a later open.
 * Each item is stacked vertically around the holder's centre and parked 1000 units to the right.
 * Opening slides the items to x 0, and closing sends them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : UIPanel
{
    public RectTransform backButtonRect;
    public RectTransform shopItemHolder;
    public GameObject shopItemPrefab;

    [Header("UI Elements")]
    public Button backButton;

    [Header("Setting")]
    public float yPadding = 0f;

    private float backButtonXPos = 0f;
    /// <summary>
    /// True while the IAP list was empty at the last attempt. It is cleared once PopulateShopPanel
    /// creates items, so they are built only once.
    /// </summary>
    private bool _checkForIAP = false;

    private List<ShopItemPanel> _itemPanelList = new List<ShopItemPanel>();

    public override IEnumerator ClosePanelRoutine(Action callback)
    {
        _seq.Append(backButtonRect.DOAnchorPosX(backButtonXPos - 200f, 0.2f));

        //Transition items
        for (int i = _itemPanelList.Count - 1; i >= 0; --i)
        {
            // All item slides are joined to the back-button step and share the same 0.1 s delay,
            // so they move together despite the reverse loop order.
            _seq.Join(_itemPanelList[i].rect.DOAnchorPosX(1000f, 0.2f).SetDelay(0.1f));
        }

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
        if(_checkForIAP)
        {
            PopulateShopPanel();
        }

        _seq.Append(backButtonRect.DOAnchorPosX(backButtonXPos, 0.2f));
        SoundManager.instance.PlayOneShotAudio(AudioID.UI_WHOOSHING);

        //Transition items
        for (int i = 0; i < _itemPanelList.Count; ++i)
        {
            _seq.Join(_itemPanelList[i].rect.DOAnchorPosX(0f, 0.2f).SetDelay(0.1f));
        }

        _seq.AppendCallback(() =>
        {
            if (callback != null)
                callback();
        });
        yield return null;
    }

    protected override void InitPanel()
    {
        backButtonXPos = backButtonRect.anchoredPosition.x;
        Utility.SetAnchorPosX(backButtonRect, backButtonXPos - 200f);

        backButton.onClick.AddListener(OnClickBackButton);

        if(IAPManager.instance.GetIAPItemList().Count <= 0)
        {
            _checkForIAP = true;
        }
        else
        {
            PopulateShopPanel();
        }
    }

    #region UI Event Handler
    private void OnClickBackButton()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.CANCEL_BUTTON);
        if (_seq.IsPlaying())
            return;

        ClosePanel(() =>
        {
            UIManager.instance.ShowMainMenu();
        });
    }
    #endregion

    private void PopulateShopPanel()
    {
        List<IAPItem> itemList = new List<IAPItem>(IAPManager.instance.GetIAPItemList());

        if (itemList.Count > 0)
            _checkForIAP = false;
        else
            return;

        // Creates one panel per item in list order. Afterwards each is placed at yPos = (mid - i)
        // × height − height / 2 − i × yPadding, with mid = count / 2. For three 100-high items and
        // yPadding 10, mid is 1 and the items land at 50, −60 and −170.
        for (int i = 0; i < itemList.Count; ++i)
        {
            GameObject go = Instantiate(shopItemPrefab);
            go.transform.SetParent(shopItemHolder.transform);
            // SetParent keeps the world scale by default, so the local scale is reset to one under
            // the holder.
            go.transform.localScale = Vector3.one;

            ShopItemPanel panel = go.GetComponent<ShopItemPanel>();
            panel.InitItem(itemList[i]);

            _itemPanelList.Add(panel);
        }

        // Calculating the middle index
        int mid = _itemPanelList.Count / 2;

        // Looping through the item panels
        for (int i = 0; i < _itemPanelList.Count; ++i)
        {
            // Calculating the new position
            float yPos = (mid - i) * _itemPanelList[i].rect.sizeDelta.y - (_itemPanelList[i].rect.sizeDelta.y / 2f) - (i * yPadding);

            // Setting the vertical position
            _itemPanelList[i].rect.anchoredPosition = new Vector2(0f, yPos);
        }

        //Adjust the anchor point to the side
        for (int i = 0; i < _itemPanelList.Count; ++i)
        {
            // Every item starts off to the right at x 1000, the same spot ClosePanelRoutine
            // returns it to.
            Utility.SetAnchorPosX(_itemPanelList[i].rect, 1000f);

        }
    }

    public override void OnAndroidBack()
    {
        OnClickBackButton();
    }
}
