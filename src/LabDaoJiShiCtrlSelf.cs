/*
 * Displays a short countdown on this object's UILabel after DaoJiShi is called, then resumes the
 * fight along a path chosen by the Source it was given. DaoJiShi records a start time from
 * realtimeSinceStartup, which Time.timeScale does not affect. Update recomputes the remaining time
 * each frame while the source is not NONE and InputManager does not report out-of-screen. Each
 * finishing path resets the source to NONE, so the action fires once, sets the fight state,
 * reshows the pause button and hides this object.
 */
using UnityEngine;

public class LabDaoJiShiCtrlSelf : MonoBehaviour
{
    public enum Source
    {
        NONE,
        VIDEO,
        RESTART,
        PAUSE,
        BUFFER,
    }

    private LabDaoJiShiCtrlSelf.Source m_source;
    /// <summary>
    /// Counts from 4 so the label reads 3, 2, 1 before the action fires at secondsLeft &lt;= 1.
    /// </summary>
    private float times= 4f;
    private float startTime;
    /// <summary>
    /// 用于页面的静态对象 
    /// </summary>
    public static LabDaoJiShiCtrlSelf Instance;
    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        gameObject.GetComponent<UILabel>().text = string.Empty;
    }

    void OnDisable()
    {
    }

    public void DaoJiShi(LabDaoJiShiCtrlSelf.Source a_source)
    {

        startTime = Time.realtimeSinceStartup;
        UITopWeiget.Instance.gameObject.SetActive(false);

        times = 4f;

			gameObject.transform.parent.GetComponent<TweenScale>().PlayForward();
        m_source = a_source;
    }

    /// <summary>
    /// 延后提示时间
    /// </summary>
    /// <param name="_value"></param>
    public void AddCountDownStartTime(float _value)
    {
        // A positive value moves the end later; adding 2 with 1 second left gives 3 seconds left.
        this.startTime += _value;
    }

    private void Update()
    {

        if (m_source != LabDaoJiShiCtrlSelf.Source.NONE && !InputManager.Instance.IsOutScreen)
        {
            UpdateGoDaoJishi();
        }
    }

    private void UpdateGoDaoJishi()
    {

        // The int cast truncates: 1.2 seconds after the start, 2.8 remain and the label reads "2".
        double secondsLeft = times - (Time.realtimeSinceStartup - startTime);

        gameObject.GetComponent<UILabel>().text = ((int)secondsLeft).ToString();


        if (secondsLeft <= 1)
        {

            switch (m_source)
            {
                case LabDaoJiShiCtrlSelf.Source.PAUSE:
                    this.CancelPause();
                    break;
                case LabDaoJiShiCtrlSelf.Source.VIDEO:
                // VIDEO and BUFFER share the same resume path.
                case LabDaoJiShiCtrlSelf.Source.BUFFER:
                    this.HelpAgain();
                    break;
                case Source.RESTART:
                    this.GoAgain();
                    break;
                default:
                    break;

            }
        }
    }

    private void HelpAgain()
    {
        m_source = LabDaoJiShiCtrlSelf.Source.NONE;
        FightBase.SetGameState = FightBase.GameState.Fight;
        PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(true);
        gameObject.SetActive(false);

        // The grandparent component is still found after this object is deactivated, and it
        // continues the help flow.
        gameObject.transform.parent.parent.GetComponent<OverContainerCenterCtrlSelf>().HelpAgain();

    }

    private void CancelPause()
    {
        // Only the PAUSE path restores Time.timeScale to 1. It hides the container through its
        // static Instance rather than the grandparent lookup.
        Time.timeScale = 1;
        m_source = LabDaoJiShiCtrlSelf.Source.NONE;
        FightBase.SetGameState = FightBase.GameState.Fight;
        PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(true);
        gameObject.SetActive(false);
        OverContainerCenterCtrlSelf.Instance.gameObject.SetActive(false);
    }

    private void GoAgain()
    {
        m_source = LabDaoJiShiCtrlSelf.Source.NONE;
        FightBase.SetGameState = FightBase.GameState.Fight;
        PauseButtonCtrl.Instance.ButtonWideget.gameObject.SetActive(true);
        gameObject.SetActive(false);

        gameObject.transform.parent.parent.GetComponent<OverContainerCenterCtrlSelf>().GoAgain();
    }
}
