/*
 * Runs the revive-coin popup that UIReviveCoinCtrl opens. Show sets the buy button's visibility,
 * the sure button's position and label, and stores the lock flag and an optional delegate. The
 * sure button either just closes (lock mode) or grants a coin, resets the cooldown when no
 * delegate was given, refreshes the controller's countdown, runs the delegate once and advances
 * the tutorial. The buy button purchases the coin groove, which unlocks one more slot and hides
 * the buy option on later Show calls.
 */
using System;
using UnityEngine;

public class UIReviveCoinPanel : MonoBehaviour {

    public UIButton m_sureBtn;
    public UIButton m_buyBtn;
    public UILabel m_sureLabel;
    public UILabel m_buyLabel;

    private Action m_sureBtnDelegate;
    /// <summary>
    ///  是不是只是打开界面，选择关闭
    /// </summary>
    private bool IsFromLockReviveCoin;

    private void Start()
    {
        // The price text is built only once, on the first activation, from the product data
        // available at that moment.
        m_buyLabel.text = string.Format(GUIUtils.GetTermTranslation("COIN_BUY"), GetYodo1ProductPrice("product_revive_coin_groove"));
    }

    /// <summary>
    /// The fixed text is returned when the product is missing. Data without a currency shows "$ "
    /// plus Price, and data with a currency uses PriceDisplay.
    /// </summary>
    private string GetYodo1ProductPrice(string _productId)
    {
        string result = "¥6";
        Yodo1U3dProductData yodo1U3dProductData = null;
        if (Yodo1SDKManager.Instance.GetYodo1U3dProductData.ContainsKey(_productId))
        {
            yodo1U3dProductData = Yodo1SDKManager.Instance.GetYodo1U3dProductData[_productId];
        }
        if (yodo1U3dProductData != null)
        {
            if (string.IsNullOrEmpty(yodo1U3dProductData.Currency))
            {
                result = "$ " + yodo1U3dProductData.Price;
            }
            else
            {
                result = yodo1U3dProductData.PriceDisplay;
            }
        }
        return result;
    }


    public void Show(bool _noBuyBtn, bool _isFromLock, Action _delegate)
    {

        // Once the groove is bought, or when the caller asks, the buy button is hidden and the
        // sure button is centred at x 0. Otherwise the sure button is shifted to -248 to sit
        // beside the buy button.
        m_buyBtn.gameObject.SetActive(!_noBuyBtn && !GameDataManager.IsBuyReviveCoinGroove);

        float x = (_noBuyBtn || GameDataManager.IsBuyReviveCoinGroove) ? 0 : -248;
        m_sureBtn.transform.localPosition = new Vector3(x, m_sureBtn.transform.localPosition.y, m_sureBtn.transform.localPosition.z);

        // Each Show replaces the stored delegate, so an earlier unused one is dropped.
        m_sureBtnDelegate = _delegate;
        IsFromLockReviveCoin = _isFromLock;

        //如果是从锁上点击，只需要回到家
        m_sureLabel.text = (_isFromLock ? GUIUtils.GetTermTranslation("BUTTON_CLOSE") : GUIUtils.GetTermTranslation("DAILY_BUTTON_FREE"));

        this.gameObject.SetActive(true);

    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    public void OnSureButtonDown()
    {
        if (IsFromLockReviveCoin)
        {
            //只需要关闭窗口
        }
        else
        {
            //如果是免费或者引导
            UIItemReviveCoin.Instance.AddCoin();

            Yodo1SDKManager.Instance.RemoveNotification("GetReviveCoin", 1);

            // Only a null delegate stamps the cooldown. The ad path and the tutorial path in
            // UIReviveCoinCtrl both pass null. The stamp comes before CalculationTime so the
            // button switches to the countdown at once.
            if (m_sureBtnDelegate == null)
            {
                GameDataManager.LastVideoAdvertTime = DateTime.Now.Ticks.ToString();
            }
            UIReviveCoinCtrl.Instance.CalculationTime();

            if (m_sureBtnDelegate != null)
            {
                m_sureBtnDelegate();
                // Cleared after the call so the delegate runs once per Show.
                m_sureBtnDelegate = null;
            }

            if (TutorialManager.Instance.HasTutorial && TutorialManager.Instance.TutorialStep == TutorialManager.Step.Guide_Get_RC)
            {
                TutorialManager.Instance.SetTutorialStep(TutorialManager.Step.Guide_Play_Level3);
                TutorialManager.Instance.Hide();
            }

        }

        ClosePanel();
    }

    /// <summary>
    /// 购买按钮
    /// </summary>
    public void OnBuyButtonDown()
    {
        //IAP购买逻辑
        Yodo1SDKManager.Instance.Purchase("product_revive_coin_groove", PurchaseDelegate);
    }

    private void PurchaseDelegate(bool isSuccessful, string productId)
    {
        // The groove is marked bought and its button disabled even when every slot is already
        // unlocked. In that case no coin is added.
        if (isSuccessful)
        {
            if (GameDataManager.MaxUnlockCoin < UIItemReviveCoin.Instance.MaxReviveCoinCount)
            {
                GameDataManager.MaxUnlockCoin++;
                //直接解锁加领取一个
                UIItemReviveCoin.Instance.AddCoin(1);
            }

            GameDataManager.IsBuyReviveCoinGroove = true;
            m_buyBtn.isEnabled = false;
        }
        else
        {
            Debug.LogError("pay fail");
        }
    }


    private void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
