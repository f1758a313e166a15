/*
 * Starts the store through IAPHandler, wraps each product in an IAPItem for the shop, and buys
 * consumables by product ID. A successful purchase adds the coin amount mapped to the product ID
 * and fills the reward panel. It then closes the prompt panel, opens the reward panel, and sets
 * the UI state to SHOP when that panel finishes. A failed purchase shows the result name in the
 * info panel.
 */
using System.Collections.Generic;
using UnityEngine;
using CynolinPlugins.IAP;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public class IAPManager : MonoBehaviour 
{
    public static IAPManager instance;

    private List<IAPItem> _iapItemList = new List<IAPItem>();

    /// <summary>
    /// Coins granted for each pack, selected by matching the product ID string.
    /// </summary>
    private ObscuredInt goldpack_1 = 150;
    private ObscuredInt goldpack_2 = 350;
    private ObscuredInt goldpack_3 = 600;
    private ObscuredInt goldpack_4 = 1250;

    public void InitManager ()
    {
        instance = this;

        IAPHandler.Instance.InitIAPHandler(delegate (bool success, string error)
        {
            if(success)
            {
                // The item list is filled only after a successful init, so it stays empty if the
                // store fails to start.
                PopulateItemList();
            }
            else
            {
                Debug.Log("Error: " + error);
            }
        });
    }

    private void PopulateItemList()
    {
        List<Product> t_products = new List<Product>(IAPHandler.Instance.GetProductList());
        if (t_products == null)
        {
            return;
        }

        for (int i = 0; i < t_products.Count; i++)
        {
            IAPItem newItem = new IAPItem();
            newItem.InitIAPItem(t_products[i]);
            _iapItemList.Add(newItem);
        }
    }

    public List<IAPItem> GetIAPItemList()
    {
        return _iapItemList;
    }

    public void InitiatePurchaseItem(IAPItem item)
    {
        PurchaseCashItem(item.m_itemProduct);
    }

    //--CALLS
    private void PurchaseCashItem(Product item)
    {
        // Only consumable products start a purchase. Other types do nothing here.
        if (item.definition.type == ProductType.Consumable)
        {
            IAPHandler.Instance.PurchaseConsumable(item.definition.id,
                delegate (IAPCallback callback)
                {
                    if (callback.results == IAPPurchaseResults.SUCCESS)
                    {
                        // A product ID that matches no pack leaves the grant at 0.
                        ObscuredInt goldVal = 0;
                        if (item.definition.id == "goldpack_1")
                        {
                            goldVal = goldpack_1;
                        }
                        else if (item.definition.id == "goldpack_2")
                        {
                            goldVal = goldpack_2;
                        }
                        else if (item.definition.id == "goldpack_3")
                        {
                            goldVal = goldpack_3;
                        }
                        else if (item.definition.id == "goldpack_4")
                        {
                            goldVal = goldpack_4;
                        }

                        //add gold
                        PlayerManager.instance.AddCoins(goldVal, false);

                        //Show reward panel
                        UIManager.instance.coinRewardPanel.SetUpRewardPanel(goldVal, IAPHandler.Instance.GetProductSprite(item));

                        // The panels are chained through callbacks: the reward panel opens only
                        // after the prompt panel has closed, and the state changes only after the
                        // reward panel's callback runs.
                        UIManager.instance.promptPanel.ClosePanel(
                            delegate
                            {
                                UIManager.instance.coinRewardPanel.OpenPanel(
                                    delegate 
                                {
                                    UIManager.instance.curUIState = UIState.SHOP;
                                }
                                    );
                            }
                            );
                    }
                    else
                    {
                        UIManager.instance.ShowInfoPanel(callback.results.ToString(), null);
                        //it errored, just show it
                    }
                }

            );
        }
    }
}
