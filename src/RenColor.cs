/*
 * The level 5 catcher as FightCtrl_5.CatOnWho holds it: 0 black, 1 white.
 */

public enum RenColor
{
    Black,
    White
}
