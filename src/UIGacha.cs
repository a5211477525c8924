/*
 * Drives the gacha panel through Spine completion events. PlayAnimation plays the roll, picks
 * random gacha data and builds the matching buff; when the roll completes, a looping egg and the
 * ad button appear. A successful ad replays the main skeleton with animation2, and its completion
 * shows the burst, the reward item and its tip, with the continue label 0.7 s later; a failed ad
 * closes the panel. clickStep gates background clicks: -1 ignores them, 0 moves the item, and 1
 * closes the panel and applies the buff.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

//扭蛋UI
public class UIGacha : MonoBehaviour 
{
    public Buff_Item buff_Item;
    [SerializeField]
    SkeletonAnimation gachaAnim;
    [SerializeField]
    SkeletonAnimation bigBangAnim;
    [SerializeField]
    SkeletonAnimation eggAnim;

    Spine.AnimationState state;

    BuffBase buffBase;
    GachaData gachadata;

    int clickStep = 0;

    [SerializeField] UILabel continueLabel;
    [SerializeField] UILabel tipLabel;
    [SerializeField] GameObject ADObj;

    private void OnEnable()
    {
        continueLabel.gameObject.SetActive(false);
        tipLabel.gameObject.SetActive(false);
        eggAnim.gameObject.SetActive(false);
        bigBangAnim.gameObject.SetActive(false);
        buff_Item.gameObject.SetActive(false);

        state = gachaAnim.AnimationState;
        state.Complete += TrackEntryDelegate;
    }

    private void OnDisable()
    {
        // Removing a handler that is not subscribed does nothing, so both are removed whichever
        // stage was reached; clearing the tracks lets the next enable start empty.
        state.Complete -= TrackEntryDelegate;
        state.Complete -= BigBangTrackEntry;
        state.ClearTracks();
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnimation()
    {
        // Activating an inactive panel runs OnEnable at once, which sets state and subscribes
        // before the animation starts.
        gameObject.SetActive(true);
        gachaAnim.gameObject.SetActive(true);
        state.SetAnimation(0, "animation", false);
        gachadata = GameConfigManager.Instance.RandomGachaData();
        // An unmatched type leaves buffBase as it was.
        switch (gachadata.Type)
        {
            case "score": buffBase = new BuffScore(gachadata, buff_Item); break;
            case "currency": buffBase = new BuffCurrency(gachadata, buff_Item); break;
            case "relive": buffBase = new BuffLife(gachadata, buff_Item); break;
            default:break;
        }
        clickStep = -1;
    }

    /// <summary>
    /// 动画结束返回
    /// </summary>
    public void TrackEntryDelegate(TrackEntry trackEntry)
    {
        gachaAnim.gameObject.SetActive(false);
        eggAnim.gameObject.SetActive(true);
        eggAnim.state.SetAnimation(0, "animation2", true);
        state.Complete -= TrackEntryDelegate;
        // The next completion on the same skeleton, which PlayAD starts with animation2, goes to
        // BigBangTrackEntry.
        state.Complete += BigBangTrackEntry;

        ADObj.SetActive(true);
    }

    public void BigBangTrackEntry(TrackEntry trackEntry)
    {
        bigBangAnim.gameObject.SetActive(true);
        bigBangAnim.state.SetAnimation(0, "animation", true);
        buff_Item.transform.localScale = new Vector3(2.5f,2.5f,0);
        buff_Item.transform.localPosition = new Vector3(0,360,0);
        buff_Item.gameObject.SetActive(true);
        ShowTipLabel();
        state.Complete -= BigBangTrackEntry;
        // Clicks stay ignored (clickStep -1) until ShowContinueLabel sets clickStep to 0.
        Invoke("ShowContinueLabel",0.7f);
    }

    public void PlayAD()
    {
        Yodo1SDKManager.Instance.AnalyticsData("Gacha_Ad_Play", "1");
        Yodo1SDKManager.Instance.ShowVideoAD((bool isSuccessful) =>
        {
            if (isSuccessful)
            {
                Yodo1SDKManager.Instance.AnalyticsData("Gacha_Ad_Finish", "1");
                Debug.Log("show video successful!");
                eggAnim.gameObject.SetActive(false);
                gachaAnim.gameObject.SetActive(true);
                state.SetAnimation(0, "animation2", false);
            }
            else
                gameObject.SetActive(false);
        });
        ADObj.SetActive(false);
    }

    void ShowTipLabel()
    {
        tipLabel.gameObject.SetActive(true);
        string key = string.Empty;
        switch (buffBase.type)
        {
            case BuffType.RELIVE: key = "GACHA_BUFF_TIP_RELIVE"; break;
            case BuffType.SCORE: key = "GACHA_BUFF_TIP_SCORE"; break;
            case BuffType.CURRENCY: key = "GACHA_BUFF_TIP_CURRENCY"; break;
        }

        // The translated text takes RewardAmount as its {0} argument.
        tipLabel.text = string.Format(GUIUtils.GetTermTranslation(key), gachadata.RewardAmount);
    }

    void ShowContinueLabel()
    {
        continueLabel.gameObject.SetActive(true);

        clickStep = 0;
    }

    /// <summary>
    /// 点击背景
    /// </summary>
    public void ClickBackground()
    {
        // The first click plays the item's move animation; the second closes the panel, saves the
        // current time as a tick string and applies the buff.
        if (clickStep == 0)
        {
            clickStep++;
            buff_Item.MoveAnimation();
        }
        else if (clickStep == 1)
        {
            clickStep = 0;
            gameObject.SetActive(false);
            GameDataManager.LastVideoAdvertTime = System.DateTime.Now.Ticks.ToString();
            GachaButton.Instance.CalculationTime();
            buffBase.ActiveBuff();
        }
    }
}
