/*
 * Sets up a level at scene start: it derives the level number from the current level id, records
 * play counts and analytics, adds the FightCtrl_N component matching the id and adjusts the top UI
 * anchor. fightCtrl holds the level's own controller, while The_fightCtrl holds the one currently
 * driving play.
 */
using UnityEngine;

public class FightCtrol : MonoBehaviour
{
    public FightBase fightCtrl;
    /// <summary>
    /// For ids 7 to 14 it is left unset here; composite levels such as FightCtrl_7, FightCtrl_8 and
    /// FightCtrl_9 assign their active sub-controller to it themselves.
    /// </summary>
    public FightBase The_fightCtrl;

    public GameObject TopParent;
    // Use this for initialization
    void Start()
    {
        // Stores the 1-based position of NowGKid in levelIDs, e.g. an id at index 0 gives LevelID
        // 1; if the id is absent LevelID keeps its previous value.
        for (int i = 0; i < FightBase.levelIDs.Length; ++i)
        {
            if (FightBase.levelIDs[i] == SingleClass<GameInit>.Instance.NowGKid)
            {
                SingleClass<GameInit>.Instance.LevelID = i + 1;
                break;
            }
        }
        GameDataManager.CalulatorPlayedCountLevel();
        // The level number is formatted into the event key and sent with the value "1".
        Yodo1SDKManager.Instance.AnalyticsData(EventAnalyticsManager.FormatKeyLevelID("Game_Play_Level_{0}", SingleClass<GameInit>.Instance.LevelID), "1");
        switch (SingleClass<GameInit>.Instance.NowGKid)
        {
            case 1:
                fightCtrl = gameObject.AddComponent<FightCtrl_1>();
                The_fightCtrl = fightCtrl;
                break;
            case 2:
                fightCtrl = gameObject.AddComponent<FightCtrl_2>();
                The_fightCtrl = fightCtrl;
                break;
            case 3:
                fightCtrl = gameObject.AddComponent<FightCtrl_3>();
                The_fightCtrl = fightCtrl;
                break;
            case 4:
                fightCtrl = gameObject.AddComponent<FightCtrl_4>();
                The_fightCtrl = fightCtrl;
                break;
            case 5:
                fightCtrl = gameObject.AddComponent<FightCtrl_5>();
                The_fightCtrl = fightCtrl;
                break;
            case 6:
                fightCtrl = gameObject.AddComponent<FightCtrl_6>();
                The_fightCtrl = fightCtrl;
                break;
            case 7:
                fightCtrl = gameObject.AddComponent<FightCtrl_7>();
                break;
            case 8:
                fightCtrl = gameObject.AddComponent<FightCtrl_8>();
                break;
            case 9:
                fightCtrl = gameObject.AddComponent<FightCtrl_9>();
                break;
            case 10:
                fightCtrl = gameObject.AddComponent<FightCtrl_10>();
                break;
            case 11:
                fightCtrl = gameObject.AddComponent<FightCtrl_11>();
                break;
            case 12:
                fightCtrl = gameObject.AddComponent<FightCtrl_12>();
                break;
            case 13:
                fightCtrl = gameObject.AddComponent<FightCtrl_13>();
                break;
            case 14:
                fightCtrl = gameObject.AddComponent<FightCtrl_14>();
                break;
            case 15:
                fightCtrl = gameObject.AddComponent<FightCtrl_15>();
                The_fightCtrl = fightCtrl;
                break;

            // Any other id adds no controller, leaving both fields null.
            default:
                break;
        }
        UIWidget widget = TopParent.GetComponent<UIWidget>();
        // These two device model strings get a top inset of 225 instead of 25.
        if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6"))
        {
            widget.topAnchor.Set(1, -225f);
        }
        else
        {
            widget.topAnchor.Set(1, -25f);
        }
        UITopWeiget.Instance.gameObject.SetActive(false);

    }
}
