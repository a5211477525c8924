/*
 * Helpers for the tuning data: StringToArrayList turns a comma-separated list such as "80,150,200"
 * into an ArrayList of boxed ints (CovertDataType.Num) or floats (CovertDataType.Float), in order,
 * so callers can unbox items or call ToArray(typeof(int)). Numbers are read with '.' as the decimal
 * point whatever the system culture.
 */
using System.Collections;
using System.Globalization;

public class DrunkerFun : SingleClass<DrunkerFun>
{
    public ArrayList StringToArrayList(string str, int type)
    {
        ArrayList list = new ArrayList();
        string[] items = str.Split(',');
        for (int i = 0; i < items.Length; i++)
        {
            if (type == CovertDataType.Float)
            {
                list.Add(float.Parse(items[i], CultureInfo.InvariantCulture));
            }
            else
            {
                list.Add(int.Parse(items[i], CultureInfo.InvariantCulture));
            }
        }
        return list;
    }
}
