/*
 * A level 6 small ball's state as an int: 0 while it waits in the character's hand, 1 once fired,
 * which is the state a matching catch needs to score.
 */

public enum SmallState
{
    StopPatch,
    Move
}
