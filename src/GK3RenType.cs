/*
 * Whether a level 3 character stands at the top or the bottom.
 */

public enum GK3RenType
{
    Top,
    Bottom
}
