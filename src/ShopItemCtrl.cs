/*
 * Fills one shop entry's labels each time it is enabled and starts the purchase of its product
 * when clicked.
 */
using UnityEngine;

public class ShopItemCtrl : MonoBehaviour
{
    enum ItemStyle
    {
        StyleOne,
        StyleTwo
    }
    [SerializeField]
    ItemStyle m_itemStyle;
    [SerializeField]
    string m_productID;
    [SerializeField]
    string m_productRewardValue;
    [SerializeField]
    string m_prodctNameKey;
    [SerializeField]
    UILabel m_prodctName;
    [SerializeField]
    string m_prodctIntroduceKey;
    [SerializeField]
    UILabel m_prodctIntroduce;
    [SerializeField]
    UILabel m_prodctPrice;

    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        // StyleOne sets the name and formats the reward value into the translated introduction's
        // {0}; StyleTwo sets only the introduction.
        switch (m_itemStyle)
        {
            case ItemStyle.StyleOne:
                m_prodctName.text = GUIUtils.GetTermTranslation(m_prodctNameKey);
                m_prodctIntroduce.text = string.Format(GUIUtils.GetTermTranslation(m_prodctIntroduceKey), m_productRewardValue);
                break;

            case ItemStyle.StyleTwo:
                m_prodctIntroduce.text = GUIUtils.GetTermTranslation(m_prodctIntroduceKey);
                break;

            default:
                break;
        }
        Yodo1U3dProductData productData = null;
        // If the SDK manager has no data for the product id, the price label keeps whatever text
        // it had.
        if (Yodo1SDKManager.Instance.GetYodo1U3dProductData.ContainsKey(m_productID))
        {
            productData = Yodo1SDKManager.Instance.GetYodo1U3dProductData[m_productID];
        }
        if (productData != null)
        {
            // With no display price, the raw price is shown with a dollar prefix, e.g. Price 0.99
            // gives "$ 0.99".
            if (string.IsNullOrEmpty(productData.PriceDisplay))
            {
                m_prodctPrice.text = "$ " + productData.Price;
            }
            else
            {
                m_prodctPrice.text = productData.PriceDisplay;
            }
        }
    }

    /// <summary>
    /// Shows the loading panel, then hands the purchase and its result callback to the SDK manager.
    /// </summary>
    private void OnClick()
    {
        LoadingPanel.Instance.Show();
        Yodo1SDKManager.Instance.Purchase(m_productID, ItemManager.Instance.PurchaseCallback);
    }
}
