/*
 * Score buff: while it lasts, its amount is added to the score at every game over.
 */
public class BuffScore : BuffBase
{
    public BuffScore(GachaData data, Buff_Item buffItem) : base(BuffType.SCORE, data, buffItem)
    {
    }
}
