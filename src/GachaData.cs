/*
 * One prize of the gacha, as listed in Json/GachaData.json: Type is "score", "currency" or
 * "relive"; RewardAmount is the score added at game over, the gold paid, or the free revives a
 * game; Duration is how many minutes a score or relive buff lasts.
 */
[System.Serializable]
public class GachaData
{
    public string Type;
    public int RewardAmount;
    public int Duration;
}
