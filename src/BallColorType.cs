/*
 * The ball colours of level 6. The int values are the colour indexes FightCtrl_6 draws (0 to 2,
 * and 3 in the combined levels), and the names make the prefab names, e.g. BigBallRed.
 */

public enum BallColorType
{
    Red,
    Blue,
    Green,
    Other
}
