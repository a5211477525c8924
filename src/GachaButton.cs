/*
 * Shows either a ready icon or a mm:ss countdown label on a gacha button, based on how many
 * seconds of Yodo1OnlineManager.GachaTimeInterval remain since the stored last video ad time.
 * CalculationTime recomputes that value on enable and whenever the app regains focus, schedules a
 * push notification for the end, and restarts a one-second coroutine that counts down and switches
 * back to the icon at the end. PlayAD does nothing while the countdown is positive. Once it
 * reaches zero, PlayAD plays the gacha animation if a video is ready, or opens a popup with a
 * no-ad tip.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class GachaButton : MonoBehaviour
{
    public static GachaButton Instance;
    public UILabel m_label;
    public GameObject m_videoIcon;
    private int m_currentTimeCountDown = 0;
    DateTime dateTime = new DateTime();

    public int CurrentTimeCountDown
    {
        get
        {
            return this.m_currentTimeCountDown;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        CalculationTime();
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 刷新倒计时
    /// </summary>
    public void CalculationTime()
    {
        if (string.IsNullOrEmpty(GameDataManager.LastVideoAdvertTime))
        {
            SetState(true);
            return;
        }

        // The stored string holds DateTime ticks. For example, with an interval of 600 and 450
        // elapsed seconds, 150 remain, and the first coroutine step shows 02:29.
        long lastTime = long.Parse(GameDataManager.LastVideoAdvertTime);
        DateTime lastDateTime = new DateTime(lastTime);
        TimeSpan difTime = DateTime.Now - lastDateTime;
        // TotalSeconds is truncated, so a partial elapsed second still counts toward the remaining
        // time.
        m_currentTimeCountDown = Yodo1OnlineManager.GachaTimeInterval - (int)difTime.TotalSeconds;
        if (m_currentTimeCountDown <= 0)
        {
            SetState(true);
            return;
        }

        SetState(false);
        Yodo1SDKManager.Instance.PushNotification("CountDownGacha", 3, m_currentTimeCountDown, GUIUtils.GetTermTranslation("NOTIFICATION_GACHA"));
        // Stopping first keeps repeated calls from OnEnable and focus from running two countdowns
        // that would each decrement once a second.
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    private void SetState(bool act)
    {
        m_videoIcon.SetActive(act);
        m_label.gameObject.SetActive(!act);
    }

    private IEnumerator CountDown()
    {
        // The loop exits at 1, not 0. For example, 2 decrements to 1, the label shows 00:01 for a
        // second, and then the icon replaces it.
        while (m_currentTimeCountDown > 1)
        {
            m_currentTimeCountDown--;
            m_label.text = CountDownTimeToString();
            yield return new WaitForSeconds(1);
        }

        m_currentTimeCountDown = 0;
        m_videoIcon.SetActive(true);
        m_label.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    private string CountDownTimeToString()
    {
        int timeMinutes = m_currentTimeCountDown / 60;
        int timeSeconds = m_currentTimeCountDown % 60;
        return string.Format("{0:00}:{1:00}", timeMinutes, timeSeconds);
    }

    /// <summary>
    /// 弹出视频广告
    /// </summary>
    public void PlayAD()
    {
        if (m_currentTimeCountDown > 0)
        {
            return;
        }

        if (Yodo1SDKManager.Instance.CheckVideoIsReady())
        {
            UIRootHomeCtrlSelf.Instance.Gacha.PlayAnimation();
            Yodo1SDKManager.Instance.AnalyticsData("Click_Gacha", "1");
            return;
        }

        // Setting transform.parent keeps the world transform, so localScale is reset to 1
        // afterward.
        GameObject popup = Instantiate(Resources.Load("UIPrefab/UIWindows/Home/WinPopup")) as GameObject;
        popup.transform.parent = transform.parent.parent;
        popup.transform.localScale = new Vector3(1, 1, 1);
        string tip = GUIUtils.GetTermTranslation("TIP_NOAD");
        popup.GetComponent<WinPopup>().Init(tip, null, WinPopup.WinType.defaultWin, null, null);
        Yodo1SDKManager.Instance.AnalyticsData("VideoNotReady", "1");
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            CalculationTime();
        }
    }
}
