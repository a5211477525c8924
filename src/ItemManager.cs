/*
 * Receives purchase, restore and reward callbacks and turns a product id into its in-game effect.
 * Successful purchases, restores and rewards go through SendGoods, which adds diamonds (stored as
 * Golds) and refreshes the gold display, or sets the remove-ads flag. Failed payments and every
 * restore result show a localized popup placed beside the shop panel.
 */
using Yodo1.UnityBridge;
using UnityEngine;

/// <summary>
/// Feature: 商品管理器
/// </summary>
public class ItemManager : MonoBehaviour
{
    public static ItemManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Listen --- 发放货物
    /// </summary>
    /// <param name="_ItemId"></param>
    private void SendGoods(string _ItemId,int _value)
    {
        // Unknown ids match no case but still log delivery. The two fixed packs ignore _value,
        // which only matters for item_golds. Purchase and restore pass 1, so only the reward
        // callback supplies a real amount. Example: item_golds with 30 adds 30 golds.
        switch (_ItemId)
        {
            case "product_small_block":
                GameDataManager.AddGolds(500);
                Currency.instance.UpdateUI(Currency.CurrencyType.Gold, GameDataManager.Golds);
                break;
            case "product_big_block":
                GameDataManager.AddGolds(1200);
                Currency.instance.UpdateUI(Currency.CurrencyType.Gold, GameDataManager.Golds);
                break;
            case "product_removeads":
                GameDataManager.BoughtRemoveAds = true;
                break;
            case "item_golds":
                GameDataManager.AddGolds(_value);
                Currency.instance.UpdateUI(Currency.CurrencyType.Gold, GameDataManager.Golds);
                break;
            default:
                break;
        }
        Debug.Log("发货成功");
    }

    /// <summary>
    /// Listen --- 购买回调
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_productId"></param>
    public void PurchaseCallback(bool _state, string _productId)
    {
        // The loading overlay is hidden first, whatever the result.
        LoadingPanel.Instance.Hide();
        if (_state)
        {
            SendGoods(_productId,1);
        }
        else
        {
            ShowTips(GUIUtils.GetTermTranslation("TIP_PAYFAIL"));
        }
    }

    /// <summary>
    /// Listen --- 恢复购买回调
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_productId"></param>
    public void RestorePurchasesCallback(bool _state, string _productId)
    {
        LoadingPanel.Instance.Hide();
        if (_state)
        {
            SendGoods(_productId,1);
            ShowTips(GUIUtils.GetTermTranslation("RESTORE_SUCCESS"));
        }
        else
        {
            ShowTips(GUIUtils.GetTermTranslation("RESTORE_FAIL"));
        }
    }

    /// <summary>
    /// Listen --- KT发送奖励回调
    /// </summary>
    /// <param name="_productId"></param>
    /// <param name="_value"></param>
    public void KTPlayRewardsCallback(string _productId,int _value)
    {
        SendGoods(_productId,_value);
        Debug.Log("KT发送奖励成功");
    }

    /// <summary>
    /// Listen --- 校验激活码
    /// </summary>
    /// <param name="data"></param>
    public void VerifyActivationCodeCallback(Yodo1U3dActivationCodeData data)
    {
        
    }

    /// <summary>
    /// UTility --- 显示提示框
    /// </summary>
    /// <param name="_tips"></param>
    private void ShowTips(string _tips)
    {
        GameObject winObj = Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
        // The popup is placed under the shop panel's parent, so ShopPanel.Instance must exist
        // whenever a tip is shown. The unit scale then resets whatever scale reparenting left on
        // it.
        winObj.transform.parent = ShopPanel.Instance.transform.parent;
        winObj.transform.localScale = new Vector3(1, 1, 1);
        string _content = _tips;
        winObj.GetComponent<WinPopup>().Init(_content, null, WinPopup.WinType.defaultWin, null, null);
    }
}
