/*
 * Extension methods that make dictionary writes return the same dictionary for chaining and reads
 * fall back to a default. The typed getters convert only boxed doubles, bools or strings.
 */
using System.Collections.Generic;

public static class DictionryUtils
{
    /// <summary>
    /// Keeps an existing value untouched; the key is added only when absent.
    /// </summary>
    public static IDictionary<TKey, TValue> TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dict,TKey key,TValue value)
    {
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, value);
        }
        return dict;
    }

    public static IDictionary<TKey, TValue> AddOrPeplace<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        // The indexer adds a missing key or overwrites an existing one.
        dict[key] = value;
        return dict;
    }

    public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key,TValue defaultValue)
    {
        return dict.ContainsKey(key) ? dict[key] : defaultValue;
    }

    /// <summary>
    /// With replaceExisted false, the first value per key wins, including repeats within values;
    /// with true, the last one wins.
    /// </summary>
    public static IDictionary<TKey, TValue> AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dict, IEnumerable<KeyValuePair<TKey, TValue>> values, bool replaceExisted)
    {
        foreach (KeyValuePair<TKey, TValue> pair in values)
        {
            if (!dict.ContainsKey(pair.Key) || replaceExisted)
            {
                dict[pair.Key] = pair.Value;
            }
        }
        return dict;
    }

    public static string GetStringt<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key,string defaultValue="")
    {
        if (dict.ContainsKey(key))
        {
            object rtn = dict[key];
            // A present key with a null value falls through to defaultValue.
            if (rtn is string)
            {
                return (string)rtn;
            }
            else if (rtn != null)
            {
                return rtn.ToString();
            }
        }
        return defaultValue;
    }
    
    public static int GetInt<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key,int defaultValue=0)
    {
        if (dict.ContainsKey(key))
        {
            object rtn = dict[key];
            // Only doubles and numeric strings convert; a boxed int or float returns defaultValue.
            // Doubles truncate toward zero, so 2.9 gives 2 and -2.9 gives -2.
            if (rtn is double)
            {
                return (int)(double)rtn;
            }
            else if (rtn is string)
            {
                int integer;
                if (int.TryParse((string)rtn, out integer))
                {
                    return integer;
                }
            }
        }
        return defaultValue;
    }

    public static bool GetBool<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, bool defaultValue = false)
    {
        if (dict.ContainsKey(key))
        {
            object rtn = dict[key];
            if (rtn is bool)
            {
                return (bool)rtn;
            }
            else
            {
                bool bool_result;
                // Strings parse case-insensitively, so "True" and "false" work; any other type
                // returns defaultValue.
                if (rtn is string && bool.TryParse((string)rtn, out bool_result))
                {
                    return bool_result;
                }
            }
        }
        return defaultValue;
    }

    public static float GetFloat<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, float defaultValue = 0.0f)
    {
        if (dict.ContainsKey(key))
        {
            object rtn = dict[key];
            // A boxed float or int is neither double nor string, so it returns defaultValue;
            // strings parse with the current culture.
            if (rtn is double)
            {
                return (float)(double)rtn;
            }
            else if (rtn is string)
            {
                float result;
                if (float.TryParse((string)rtn, out result))
                {
                    return result;
                }
            }
        }
        return defaultValue;
    }
}
