/*
 * Which side a character or bar stands on. Left is 0.
 */

public enum PostionType
{
    Left,
    Right,
    Center
}
