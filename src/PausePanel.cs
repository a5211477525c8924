/*
 * Toggles the fight between paused and resuming. Each call flips the static IsPause flag. Pausing
 * sets the Pause state, freezes time, shows this panel and hides the pause button. Unpausing hides
 * the panel and starts the pause countdown instead of resuming at once.
 */
using UnityEngine;

/// <summary>
/// Feature: 暂停界面管理
/// </summary>
public class PausePanel : MonoBehaviour
{
    public static bool IsPause = false;

    /// <summary>
    /// Listen -- 点击触发
    /// </summary>
    public void OnClickDelegate()
    {
        OnPauseButtonDelegate();
    }

    /// <summary>
    /// Listen -- 暂停
    /// </summary>
    public void OnPauseButtonDelegate()
    {
        // IsPause is static, so every panel instance shares one flag and its value carries over
        // until the next toggle.
        IsPause = !IsPause;
        GamePause();
    }

    /// <summary>
    /// Listen -- 暂停逻辑
    /// </summary>
    private void GamePause()
    {
        if (IsPause)
        {
            FightBase.SetGameState = FightBase.GameState.Pause;
            Time.timeScale = 0;
            gameObject.SetActive(true);
            PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(false);
        }
        else
        {
            FightBase.SetGameState = FightBase.GameState.PauseCountDown;
            gameObject.SetActive(false);
            OverContainerCenterCtrlSelf.Instance.gameObject.SetActive(true);
            OverContainerCenterCtrlSelf.Instance.ShowCountDown(LabDaoJiShiCtrlSelf.Source.PAUSE);
        }
    }

}
