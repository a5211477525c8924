/*
 * Runs the tutorial highlight. The current step is saved as an int through GameDataManager.
 * ShowPos moves a focus frame over a target's Background sprite, sizes and offsets it for the
 * step, and then reveals it after a delay; Hide deactivates it. Instance is set in Start rather
 * than Awake, so other objects cannot use it during their own Awake.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Feature:教学管理器
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public enum Step
    {
        None,               //无新手引导
        Guide_Get_RC,
        Guide_RC,
        Guide_Play_Level3,
        Guide_Use_RC,
    }

    /// <summary>
    /// 存储新手引导进度
    /// </summary>
    public void SetTutorialStep(Step step)
    {
        // Saved as the enum's ordinal, so reordering or inserting values in Step changes what
        // previously saved numbers mean.
        GameDataManager.TutrialStep = (int)step;
    }

    public Step TutorialStep
    {
        get
        {
            return (Step)GameDataManager.TutrialStep;
        }
    }

    [System.Serializable]
    public class OutroFade
    {
        public Transform m_OutroFade;
        public RectTransform Glow;
    }

    public static TutorialManager Instance;
    public OutroFade outroFade;


    private void Awake()
    {
        //全面屏处理
        if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6"))
        {
            // On the listed models, the canvas above the frame matches width only (a factor of 0),
            // which changes how it scales.
            UnityEngine.UI.CanvasScaler canvasScaler = outroFade.m_OutroFade.parent.GetComponent<UnityEngine.UI.CanvasScaler>();
            canvasScaler.matchWidthOrHeight = 0;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        outroFade.m_OutroFade.gameObject.SetActive(false);
    }

    public void ShowPos(Step step, Transform tr, float time = 0.1f)
    {
        Debug.Log(step);
        // The frame starts at the target's world x and y with z set to 0. The step cases below
        // then add a local offset.
        outroFade.m_OutroFade.position = new Vector3(tr.position.x, tr.position.y);
        // The target must have a child named Background with a UISprite. That sprite's pixel size
        // sets the glow size.
        UISprite sprite = tr.Find("Background").GetComponent<UISprite>();
        switch (step)
        {
            case Step.None:
                break;
            case Step.Guide_Get_RC:
                //调整聚焦框大小
                outroFade.Glow.sizeDelta = new Vector2(sprite.width, sprite.height);
                break;
            case Step.Guide_RC:
                // Example: a 100 by 60 sprite gives an 80 by 48 glow, and the frame is raised 20
                // local units.
                outroFade.Glow.sizeDelta = new Vector2(sprite.width * 0.8f, sprite.height * 0.8f);
                outroFade.m_OutroFade.localPosition += new Vector3(0, 20);
                break;
            case Step.Guide_Play_Level3:
                outroFade.Glow.sizeDelta = new Vector2(sprite.width, sprite.height);
                outroFade.m_OutroFade.localPosition += new Vector3(0, 200);
                break;
            case Step.Guide_Use_RC:
                if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6"))
                {
                    outroFade.Glow.sizeDelta = new Vector2(sprite.width * 0.9f, sprite.height * 0.9f);
                }
                else
                {
                    outroFade.Glow.sizeDelta = new Vector2(sprite.width * 0.8f, sprite.height * 0.8f);
                }
                outroFade.m_OutroFade.localPosition += new Vector3(0, 35);
                break;
        }
        // The frame appears only after the delay. WaitForSeconds uses scaled time, so while
        // timeScale is 0 the frame stays hidden until time resumes.
        StartCoroutine(DelyShow(time));
    }

    /// <summary>
    /// 延时显示
    /// </summary>
    System.Collections.IEnumerator DelyShow(float time = 0.3f)
    {
        yield return new WaitForSeconds(time);
        outroFade.m_OutroFade.gameObject.SetActive(true);
    }

    public void Hide()
    {
        outroFade.m_OutroFade.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
    }

    public bool HasTutorial
    {
        get
        {
            int step = System.Enum.GetNames(this.TutorialStep.GetType()).Length;
            return false;
        }
    }
}
