/*
 * The gacha buffs. The int is saved in GameData.ActiveBuffType, where a new player's 0 is NONE.
 */

public enum BuffType
{
    NONE,
    SCORE,
    CURRENCY,
    RELIVE
}
