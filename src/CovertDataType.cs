/*
 * The element types DrunkerFun.StringToArrayList can convert to. They are plain int constants
 * because callers pass both these names and bare numbers (0 for Num, 2 for Float).
 */

public class CovertDataType
{
    /// <summary>
    /// Whole numbers: each piece becomes an int.
    /// </summary>
    public const int Num = 0;

    /// <summary>
    /// Each piece becomes a float.
    /// </summary>
    public const int Float = 2;
}
