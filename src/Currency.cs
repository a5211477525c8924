/*
 * The gold counter of the top bar. Awake publishes the instance; each enable shows the saved gold,
 * and UpdateUI shows a given amount, which lets the results screen count the gold up reward by
 * reward.
 */
using UnityEngine;

public class Currency : MonoBehaviour
{
    public enum CurrencyType
    {
        Gold
    }

    public static Currency instance;
    [SerializeField]
    UILabel m_goldLabel;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UpdateUI(CurrencyType.Gold, GameDataManager.Golds);
    }

    public void UpdateUI(CurrencyType type, int value)
    {
        switch (type)
        {
            case CurrencyType.Gold:
                m_goldLabel.text = value.ToString();
                break;
            default:
                break;
        }
    }
}
