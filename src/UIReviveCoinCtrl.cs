/*
 * Drives the revive-coin button and its cooldown. When enabled, it compares the stored
 * LastVideoAdvertTime (a DateTime tick count as text) with RcTimeInterval and either enables the
 * button with a free label or disables it and ticks a per-second CountDown coroutine until the
 * cooldown ends. A click opens the revive panel straight away during the Guide_Get_RC tutorial
 * step. Outside that step it plays a video ad first, but only while Coins is below MaxUnlockCoin,
 * and otherwise shows a popup. The panel is created once and reused, and the static Instance lets
 * the panel and the slot states call back here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIReviveCoinCtrl : MonoBehaviour {

    /// <summary>
    /// Set in Awake. UIReviveCoinPanel and UIReviveCoinState reach this component through it.
    /// </summary>
    public static UIReviveCoinCtrl Instance;

    public UILabel m_label;
    public GameObject m_revivePanelPrefab;
    public GameObject m_videoIcon;
    public UISprite icon;
    public UISprite background;

    //复活面板
    private UIReviveCoinPanel m_revivePanel;
    //读秒
    private int m_currentTimeCountDown;

    private string GachaIconName = "Gacha";

    public UIReviveCoinPanel revivePanel
    {
        get
        {
            return m_revivePanel;
        }
    }

    /// <summary>
    /// Whole seconds left before the free coin can be claimed again. CalculationTime sets it and
    /// CountDown lowers it.
    /// </summary>
    public int CurrentTimeCountDown
    {
        get
        {
            return m_currentTimeCountDown;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {

    }

    private void OnEnable()
    {
        CalculationTime();
       
    }

    private void OnDisable()
    {
        // The string overload matches StartCoroutine("CountDown"). Nothing is lost by stopping,
        // because OnEnable recomputes the remaining time from the stored timestamp.
        this.StopCoroutine("CountDown");
    }

    public void OnButtonClick()
    {
        // The tutorial path skips both the ad and the coin check. It raises MaxUnlockCoin by one,
        // up to MaxReviveCoinCount, so the granted coin has a slot.
        if (TutorialManager.Instance.HasTutorial && TutorialManager.Instance.TutorialStep == TutorialManager.Step.Guide_Get_RC)
        {
            //说明是第一次引导获得RC
            if(GameDataManager.MaxUnlockCoin < UIItemReviveCoin.Instance.MaxReviveCoinCount)
            {
                GameDataManager.MaxUnlockCoin++;
            }

            // This must run before ShowPos, because m_revivePanel stays null until ShowRevivePanel
            // first creates it.
            UIReviveCoinCtrl.Instance.ShowRevivePanel(true, false, null);

            TutorialManager.Instance.ShowPos(TutorialManager.Step.Guide_RC,m_revivePanel.m_sureBtn.transform,0.1f);
        }
        else
        {
            // An ad is offered only while a slot is free. On success the panel opens with the buy
            // button and a null delegate, so its sure button records the ad time.
            if (GameDataManager.Coins < GameDataManager.MaxUnlockCoin)
            {
                Yodo1SDKManager.Instance.ShowVideoAD(isSuccessful =>
                {
                    if (isSuccessful)
                    {
                        Debug.Log("show video successful!");

                        ShowRevivePanel(false,false,null);
                    }
                    else
                    {
                        GameObject obj = Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
                        // Assigning parent keeps the world transform, so the scale is reset to 1
                        // afterwards.
                        obj.transform.parent = transform.parent.parent;
                        obj.transform.localScale = new Vector3(1, 1, 1);
                        obj.GetComponent<WinPopup>().Init(GUIUtils.GetTermTranslation("TIP_NOAD"), null, WinPopup.WinType.defaultWin);
                    }

                });
            }
            else
            {
                GameObject obj = Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
                obj.transform.parent = transform.parent.parent;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.GetComponent<WinPopup>().Init(GUIUtils.GetTermTranslation("TIP_COINENOUGH"), null, WinPopup.WinType.defaultWin);
            }
        }
    }

    /// <summary>
    /// The panel is instantiated under the grandparent on the first call and reused after that. The
    /// arguments pass straight to UIReviveCoinPanel.Show.
    /// </summary>
    public void ShowRevivePanel(bool _noBuyBtn = false, bool _isFromLock = false, Action _delegate = null)
    {
        if (m_revivePanel == null)
        {
            m_revivePanel = Instantiate(m_revivePanelPrefab, transform.parent.parent).GetComponent<UIReviveCoinPanel>();
        }
        m_revivePanel.Show(_noBuyBtn, _isFromLock, _delegate);
    }

    /// <summary>
    /// An empty timestamp means no ad was ever recorded, so the coin is free. Otherwise the value
    /// must parse as a long tick count, which the panel writes. Example: with RcTimeInterval 600
    /// and 125 seconds elapsed, 475 seconds remain and the countdown starts. The label sits at y 18
    /// beside the video icon when free and at -9 while counting.
    /// </summary>
    public void CalculationTime()
    {
        if (string.IsNullOrEmpty(GameDataManager.LastVideoAdvertTime))
        {
            GetComponent<UIButton>().isEnabled = true;
            m_label.text = GUIUtils.GetTermTranslation("GACHA_FREE");
            m_label.transform.localPosition = new Vector3(m_label.transform.localPosition.x, 18, m_label.transform.localPosition.z);

            m_videoIcon.SetActive(true);
        }
        else
        {
            long lastTime = long.Parse(GameDataManager.LastVideoAdvertTime);
            DateTime dateTime = new DateTime(lastTime);
            TimeSpan timeSpan = DateTime.Now - dateTime;
            m_currentTimeCountDown = Yodo1OnlineManager.RcTimeInterval - (int)timeSpan.TotalSeconds;
            if (m_currentTimeCountDown <= 0)
            {
                GetComponent<UIButton>().isEnabled = true;
                m_label.text = GUIUtils.GetTermTranslation("COIN_BUTTON_FREE");
                m_label.transform.localPosition = new Vector3(m_label.transform.localPosition.x, 18, m_label.transform.localPosition.z);

                m_videoIcon.SetActive(true);
            }
            else
            {
                GetComponent<UIButton>().isEnabled = false;
                m_label.text = CountDownTimeToString();
                m_label.transform.localPosition = new Vector3(m_label.transform.localPosition.x, -9, m_label.transform.localPosition.z);
                m_videoIcon.SetActive(false);

                StartCoroutine("CountDown");
            }
        }
    }

    /// <summary>
    /// Each pass decrements before displaying, so the first shown value is one second below the
    /// computed one. At zero the coroutine restores the same free state as the expired branch of
    /// CalculationTime.
    /// </summary>
    IEnumerator CountDown()
    {
        while (m_currentTimeCountDown > 0)
        {
            m_currentTimeCountDown--;
            m_label.text = CountDownTimeToString();

            yield return new WaitForSeconds(1);
        }

        GetComponent<UIButton>().isEnabled = true;
        m_label.text = GUIUtils.GetTermTranslation("COIN_BUTTON_FREE");
        m_label.transform.localPosition = new Vector3(m_label.transform.localPosition.x, 18, m_label.transform.localPosition.z);

        m_videoIcon.SetActive(true);
    }

    /// <summary>
    /// 读秒时间换算节点
    /// </summary>
    /// <returns></returns>
    private string CountDownTimeToString()
    {
        //计算
        int min = m_currentTimeCountDown / 60;
        // Example: 3725 seconds gives min 62, then hour 1, min 2, sec 5, which are passed to the
        // COIN_TIME format in that order.
        int hour = min / 60;
        min = min % 60;

        int sec = m_currentTimeCountDown % 60;

        return string.Format(GUIUtils.GetTermTranslation("COIN_TIME"), hour, min, sec);
    }
}
