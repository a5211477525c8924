/*
 * The element types DrunkerFun.StringToArrayList can convert to, as the plain int constants its
 * type parameter takes.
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
