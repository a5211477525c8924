/*
 * A gacha prize as a buff. Constructing one shows its icon and amount on the given Buff_Item.
 * ActiveBuff saves the buff in GameData (type, value and the time it runs out) and shows it in the
 * top bar; only one buff is saved at a time, so a new one replaces the old. The static checks read
 * that saved buff, which lets the fight scene and a later launch see it.
 */
using System;

public abstract class BuffBase
{
    public BuffType type;
    public GachaData data;
    protected Buff_Item m_buffItem;

    protected BuffBase(BuffType type, GachaData data, Buff_Item buffItem)
    {
        this.type = type;
        this.data = data;
        this.m_buffItem = buffItem;
        buffItem.SetBuff(type, data.RewardAmount);
    }

    public virtual void ActiveBuff()
    {
        GameDataManager.ActiveBuffType = type;
        GameDataManager.ActiveBuffValue = data.RewardAmount;
        GameDataManager.BuffExpirationTime = DateTime.Now.AddMinutes(data.Duration);
        UITopWeiget.Instance.UpdateBuffUI(this);
    }

    public static bool IsLifeBuffActive()
    {
        return GameDataManager.ActiveBuffType == BuffType.RELIVE && DateTime.Now < GameDataManager.BuffExpirationTime;
    }

    public static bool IsScoreBuffActive()
    {
        return GameDataManager.ActiveBuffType == BuffType.SCORE && DateTime.Now < GameDataManager.BuffExpirationTime;
    }
}
