/*
 * Turns the Escape (back) key and application focus changes into behaviour that depends on the
 * scene. Escape first closes the shop if it is open. Otherwise it freezes time: the login scene
 * then shows the SDK's exit dialog, the fight scene toggles pause or asks for confirmation
 * depending on the fight state, and other scenes show a confirmation whose callback restores time
 * and steps back one scene. Losing focus during Waiting or PauseCountDown records the real time,
 * so the countdown can be shifted forward when focus returns. GetMouseButtonDown filters game
 * clicks by fight state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Feature: 输入事件
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance;
    private bool isOutScreen;//当前游戏没有聚焦

    /// <summary>
    /// Real time, in seconds since startup, at which focus was lost. When focus returns, the
    /// difference is added to the countdown's start time so time spent away is not counted.
    /// </summary>
    private float m_pauseTimeSpan;

    public bool IsOutScreen
    {
        get { return isOutScreen; }
    }

    private void Awake()
    {
        Instance = this;
        isOutScreen = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackDelegate();
        }
    }

    /// <summary>
    /// Listen --- 响应返回键逻辑
    /// </summary>
    private void OnBackDelegate()
    {
        if (ShopPanel.Instance != null)
        {
            if (ShopPanel.Instance.gameObject.activeSelf)
            {
                ShopPanel.Instance.OnExitButtonDelegate();
                return;
            }
        }
        CloseTips();
    }

    /// <summary>
    /// Listen -- 提示退出
    /// </summary>
    void CloseTips()
    {
        // Time is frozen before any dialog or pause appears. The alert callback and the default
        // fight-state branch set it back to 1.
        Time.timeScale = 0;
        switch (SceneManager.GetActiveScene().name)
        {
            case "Scene_Login":
                Yodo1SDKManager.Instance.ShowExitGame();
                break;
            case "Scene_Fight":
                FightState();
                break;
            default:
                Yodo1U3dUtils.ShowAlert(" ", GUIUtils.GetTermTranslation("BACK_TIPS"), GUIUtils.GetTermTranslation("CANCEL"), GUIUtils.GetTermTranslation("SURE"), string.Empty, this, BackButtonCallback);
                break;
        }
    }

    /// <summary>
    /// Listen --- 战斗状态下的返回键
    /// </summary>
    private void FightState()
    {
        switch (FightBase.GetGameState)
        {
            // Fight and Pause both go through the panel's toggle. Back therefore pauses a running
            // fight, and on a paused fight it starts the resume countdown.
            case FightBase.GameState.Fight:
            case FightBase.GameState.Pause:
                if (PauseButtonCtrl.Instance.pausePanel != null)
                {
                    PauseButtonCtrl.Instance.pausePanel.OnPauseButtonDelegate();
                }
                else
                {
                    Debug.LogError("pause error!");
                }
                break;
            case FightBase.GameState.Over:
                    Yodo1U3dUtils.ShowAlert(" ", GUIUtils.GetTermTranslation("BACK_TIPS"), GUIUtils.GetTermTranslation("CANCEL"), GUIUtils.GetTermTranslation("SURE"), string.Empty, this, BackButtonCallback);
                break;
            case FightBase.GameState.PauseCountDown:
                Debug.Log("PauseCountDown Do't deal with it ");
                break;
            default:
                Time.timeScale = 1;
                Debug.Log("GameState: " + FightBase.GetGameState);
                break;
        }
    }

    /// <summary>
    /// Listen --- 提示回调
    /// </summary>
    /// <param name="msg"></param>
    private void BackButtonCallback(string msg)
    {
        Time.timeScale = 1;
        // The alert reports the pressed button as a string. Only "0" leaves the scene, going Home
        // to Login or Fight to Home. Any other answer just resumes time.
        if (msg.Equals("0"))
        {
            switch (SceneManager.GetActiveScene().name)
            {
                case "Scene_Home":
                    SingleClass<SceneMgr>.Instance.ToScene(SceneType.Login);
                    break;
                case "Scene_Fight":
                    SingleClass<SceneMgr>.Instance.ToScene(SceneType.Home);
                    break;
            }
        }
    }

    /// <summary>
    /// Listen -- 游戏切换到后台暂停
    /// </summary>
    /// <param name="focus"></param>
    void OnApplicationFocus(bool focus)
    {
        // On regaining focus, a running fight is paused through the panel. In Waiting or
        // PauseCountDown the countdown start is pushed forward by the time away. Example: focus
        // lost at 100 s of real time and regained at 130 s adds 30 s.
        if (focus)
        {
            if (FightBase.GetGameState == FightBase.GameState.Fight)
            {
                // 游戏切换到后台时暂停
                if (PauseButtonCtrl.Instance.pausePanel != null)
                {
                    PauseButtonCtrl.Instance.pausePanel.OnPauseButtonDelegate();
                }
                else
                {
                    Debug.LogError("pause error!");
                }
            }
            else if (FightBase.GetGameState == FightBase.GameState.Waiting)
            {
                LabDaoJiShiCtrlSelf.Instance.AddCountDownStartTime(Time.realtimeSinceStartup - m_pauseTimeSpan);
                Time.timeScale = 1;
                isOutScreen = false;
            }
            else if (FightBase.GetGameState == FightBase.GameState.PauseCountDown)
            {
                LabDaoJiShiCtrlSelf.Instance.AddCountDownStartTime(Time.realtimeSinceStartup - m_pauseTimeSpan);
                isOutScreen = false;
            }
        }
        else
        {
            // Losing focus acts only in the two countdown states. Only Waiting also sets timeScale
            // to 0; that is undone when focus returns.
            if (FightBase.GetGameState == FightBase.GameState.Waiting)
            {
                Time.timeScale = 0;
                isOutScreen = true;
                m_pauseTimeSpan = Time.realtimeSinceStartup;
            }
            else if (FightBase.GetGameState == FightBase.GameState.PauseCountDown)
            {
                isOutScreen = true;
                m_pauseTimeSpan = Time.realtimeSinceStartup;
            }
        }
    }

    /// <summary>
    /// Listen --- 屏幕触摸按钮
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public static bool GetMouseButtonDown(int _index)
    {
        // The game gets no clicks while paused, counting down or waiting. During a fight, a click
        // that hits a UI element is also swallowed, so UI taps do not act on the game world.
        if (FightBase.GetGameState == FightBase.GameState.Pause || FightBase.GetGameState == FightBase.GameState.PauseCountDown
                || FightBase.GetGameState == FightBase.GameState.Waiting)
            return false;

        if (FightBase.GetGameState == FightBase.GameState.Fight && UICamera.Raycast(Input.mousePosition))
        {
            Debug.Log("click UI");
            return false;
        }
        return Input.GetMouseButtonDown(_index);
    }
}
