/*
 * Wraps a Unity IAP Product for display, caching its ID and the title, description and sprite that
 * IAPHandler gives for it. The Product is kept so the price can be read and a purchase started.
 * InitIAPItem has to be called before any getter.
 */
using UnityEngine;
using CynolinPlugins.IAP;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class IAPItem
{
    private string m_itemID;
    private string m_itemTitle;
    private string m_itemDesc;
    private Sprite m_itemSprite;

    //ProductHandle
    public Product m_itemProduct;

    public void InitIAPItem(Product product)
    {
        m_itemProduct = product;

        m_itemID = product.definition.id;
        m_itemTitle = IAPHandler.Instance.GetProductTitle(product);
        m_itemDesc = IAPHandler.Instance.GetProductDescription(product);
        m_itemSprite = IAPHandler.Instance.GetProductSprite(product);
    }

    #region Getters

    public string itemID
    {
        get { return m_itemID; }
    }

    public string itemTitle
    {
        get { return m_itemTitle; }
    }

    public string itemDescription
    {
        get { return m_itemDesc; }
    }

    public Sprite itemSprite
    {
        get { return m_itemSprite; }
    }

    public string itemPriceString
    {
        // Joins the ISO currency code and the localized price with two decimals, for example "USD
        // 0.99". The text is read again on each call.
        get { return m_itemProduct.metadata.isoCurrencyCode + " " + m_itemProduct.metadata.localizedPrice.ToString("F2"); }
    }


    #endregion
    
}
