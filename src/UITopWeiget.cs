/*
 * Drives the top status bar with its currency display, buff item and shop button. Awake publishes
 * the instance. Each OnEnable reapplies the last stored buff, anchors the widgets for the device
 * model, and in the fight scene routes the shop button to the game-over shop. UpdateBuffUI stores
 * the incoming buff statically and wraps it in its concrete type. It then shows and computes the
 * buff item for life and score buffs, or hides it and refreshes gold for currency buffs.
 */
using UnityEngine;
using DG.Tweening;

public class UITopWeiget : MonoBehaviour
{
    public static UITopWeiget Instance=null;
    public Currency currency;
	public Buff_Item buffItem;
    public GameObject shopBtn;

    /// <summary>
    /// Static, so the last buff passed to UpdateBuffUI survives scene loads and is reapplied by the
    /// next OnEnable.
    /// </summary>
    public static BuffBase m_BuffBase;
    void Awake()
    {
        Instance = this;
    }
    void OnEnable()
    {
        buffItem.CalculateBuff(m_BuffBase);
        // For the listed device model identifiers the shop button sits 32 units lower and the
        // currency widget is re-anchored; other devices leave the currency anchors unchanged.
        if (UnityEngine.SystemInfo.deviceModel.Contains("iPhone10,3") ||
        UnityEngine.SystemInfo.deviceModel.Contains("iPhone10,6") ||
        UnityEngine.SystemInfo.deviceModel.Contains("iPhone11,8") ||
        UnityEngine.SystemInfo.deviceModel.Contains("iPhone11,2") ||
        UnityEngine.SystemInfo.deviceModel.Contains("iPhone11,6") ||
        UnityEngine.SystemInfo.deviceModel.Contains("iPhone11,4")
        )
        {
            this.shopBtn.GetComponent<UIWidget>().bottomAnchor.Set(1, -156);
            this.shopBtn.GetComponent<UIWidget>().topAnchor.Set(1, -136);

            this.currency.GetComponent<UIWidget>().bottomAnchor.Set(1,-52);
            this.currency.GetComponent<UIWidget>().topAnchor.Set(1, -32);

            this.buffItem.GetComponent<UIWidget>().bottomAnchor.Set(1,-143);
            this.buffItem.GetComponent<UIWidget>().bottomAnchor.Set(1, -141);

        }
        else
        {
            this.shopBtn.GetComponent<UIWidget>().bottomAnchor.Set(1, -124);
            this.shopBtn.GetComponent<UIWidget>().topAnchor.Set(1, -104);

            this.buffItem.GetComponent<UIWidget>().bottomAnchor.Set(1, -101);
            this.buffItem.GetComponent<UIWidget>().bottomAnchor.Set(1, -99);

        }

        // Only in the fight scene does the shop button get this handler; onClick is assigned
        // rather than added, so re-enabling does not stack calls.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Scene_Fight"))
        {
            UIEventListener.Get(this.shopBtn).onClick = this.OnShowBtnDelegate;
        }

    }
    private void OnShowBtnDelegate(GameObject obj)
    {
        UIRootOverCtrl.Instance.ShowShop();
        Yodo1SDKManager.Instance.AnalyticsData("GameOver_Click_Shop", "1");
    }


    public void UpdateBuffUI(BuffBase buffBase)
    {
        m_BuffBase = buffBase;
        switch (buffBase.type)
        {
            case BuffType.CURRENCY:
                // The raw buff data is rewrapped in its concrete type bound to buffItem; any other
                // type keeps the object that was passed in.
                buffBase = new BuffCurrency(buffBase.data, buffItem);
                break;
            case BuffType.RELIVE:
                buffBase = new BuffLife(buffBase.data, buffItem);
                break;
            case BuffType.SCORE:
                buffBase = new BuffScore(buffBase.data, buffItem);
                break;
        }
        if(buffBase.type != BuffType.CURRENCY)
        {
            buffItem.gameObject.SetActive(true);
        }else
        {
            buffItem.gameObject.SetActive(false);
        }
        // Currency buffs hide the buff item and refresh the gold display instead.
        if (buffBase.type != BuffType.CURRENCY)
        {
            buffItem.CalculateBuff(buffBase);
        }
        else
        {
            Currency.instance.UpdateUI(Currency.CurrencyType.Gold, GameDataManager.Golds);
        }
    }
}
