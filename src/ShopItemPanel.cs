/*
 * Shows one IAP item's sprite, title, description and price on a shop panel, and starts that
 * item's purchase when its button is clicked.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ShopItemPanel : MonoBehaviour
{
    #region Variables
    #region RectTransform Rect
    private RectTransform _rect;
    public RectTransform rect
    {
        get
        {
            if(_rect == null)
            {
                _rect = GetComponent<RectTransform>();
            }
            return _rect;
        }
    }
    #endregion

    [Header("UI Elements")]
    public Image shopItemImage;
    public TextMeshProUGUI itemTitleText;
    public TextMeshProUGUI itemRewardText;
    public TextMeshProUGUI itemPriceText;
    public Button purchaseButton;

    private IAPItem _storedItem; 
    #endregion

    #region Main Methods

    public void InitItem(IAPItem item)
    {
        // The listener is added on every call, so calling InitItem again on the same panel
        // registers OnClickPurchase a second time.
        purchaseButton.onClick.AddListener(OnClickPurchase);

        _storedItem = item;
        shopItemImage.sprite = _storedItem.itemSprite;
        itemTitleText.text = _storedItem.itemTitle;
        itemRewardText.text = _storedItem.itemDescription;
        itemPriceText.text = _storedItem.itemPriceString;
    }

    private void OnClickPurchase()
    {
        SoundManager.instance.PlayOneShotAudio(AudioID.IAP_PURCHASE);
        // The prompt's callback ignores its success argument and buys whichever item InitItem
        // stored last.
        UIManager.instance.ShowPromptPanel("Processing...", success =>
        {
            IAPManager.instance.InitiatePurchaseItem(_storedItem);
        });
    }
    #endregion
}
