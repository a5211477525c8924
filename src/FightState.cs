/*
 * The start modes of levels 5 and 6 as ints of GameInit.InFightType: NomalFight (0) starts at
 * once, DeleaFight (1) waits first.
 */

public enum FightState
{
    NomalFight,
    DeleaFight
}
