/*
 * Life buff: while it lasts, the first game over of each game revives by itself.
 */
public class BuffLife : BuffBase
{
    public BuffLife(GachaData data, Buff_Item buffItem) : base(BuffType.RELIVE, data, buffItem)
    {
    }
}
