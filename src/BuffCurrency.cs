/*
 * Currency buff: pays its gold at once instead of being saved as the active buff, then lets the
 * top bar refresh the gold counter.
 */
public class BuffCurrency : BuffBase
{
    public BuffCurrency(GachaData data, Buff_Item buffItem) : base(BuffType.CURRENCY, data, buffItem)
    {
    }

    public override void ActiveBuff()
    {
        GameDataManager.AddGolds(data.RewardAmount);
        UITopWeiget.Instance.UpdateBuffUI(this);
    }
}
