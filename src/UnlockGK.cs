/*
 * The price of one level lock: glod is the gold that unlocks it. RewardData.UnlockGKDataList holds
 * one per level after the first, so entry i is the price of level i + 2.
 */

[System.Serializable]
public class UnlockGK
{
    public int glod;
}
