/*
 * The daily reward window of the home menu. showAward puts up the reward of the current day, the
 * gold of entry DayNum in RewardData's daily list, and hides the menu objects behind it. Claiming
 * pays that gold, moves DayNum on by one and stamps DailyRewardTime with now, so the window stays
 * away until the next calendar day; then it closes and the menu comes back.
 */
using System;
using UnityEngine;

public class DailyRewardPanel : MonoBehaviour
{
    [SerializeField]
    UILabel m_dayLabel;
    [SerializeField]
    UILabel m_rewardLabel;
    [SerializeField]
    GameObject m_claimBtn;

    public void showAward()
    {
        int day = int.Parse(GameDataManager.DayNum);
        m_dayLabel.text = string.Format(GUIUtils.GetTermTranslation("DAILY_DAY"), day + 1);
        m_rewardLabel.text = RewardData.instance.DailyRewardDataList[day].ToString();
        UIEventListener.Get(m_claimBtn).onClick = OnClaim;
        UIRootHomeCtrlSelf.Instance.HideLevelsUIForShopOrDaily();
    }

    private void OnClaim(GameObject go)
    {
        int day = int.Parse(GameDataManager.DayNum);
        GameDataManager.AddGolds(RewardData.instance.DailyRewardDataList[day]);
        GameDataManager.DayNum = (day + 1).ToString();
        GameDataManager.DailyRewardTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        Currency.instance.UpdateUI(Currency.CurrencyType.Gold, GameDataManager.Golds);
        gameObject.SetActive(false);
        UIRootHomeCtrlSelf.Instance.ShowLevelsUIAfterShopOrDaily();
    }
}
