/*
 * Sets UILabel text from localized terms, optionally formatted with arguments, with fallbacks when
 * a term is missing or empty.
 */
using UnityEngine;
using I2.Loc;

public static class GUIUtils
{
    public static void SetTerm( this UILabel label, string term )
    {
        label.text = GetTermTranslation( term );
    }

    public static void SetTerm( this UILabel label, string term, params object[] args )
    {
        label.text = GetTermTranslation( term, args );
    }

    public static string GetTermTranslation( string term )
    {
        string result;
        // Lookup order is the term as given, then with "_AND" removed, then with "_WP" removed;
        // e.g. Title_AND falls back to Title. A found but empty translation gives "#Empty: " plus
        // the original term, and no match returns the term itself.
        if (LocalizationManager.TryGetTermTranslation(term, out result))
        {
            return string.IsNullOrEmpty( result ) ? "#Empty: " + term : result;
        }
        else if (LocalizationManager.TryGetTermTranslation(term.Replace("_AND", string.Empty), out result))
        {
            return string.IsNullOrEmpty( result ) ? "#Empty: " + term : result;
        }
        else if (LocalizationManager.TryGetTermTranslation(term.Replace("_WP", string.Empty), out result))
        {
            return string.IsNullOrEmpty(result) ? "#Empty: " + term : result;
        }

        return term;
    }

    public static string GetTermTranslation( string term, params object[] args )
    {
        try
        {
            // If args don't fit the placeholders, the format error is caught and logged, and the
            // unformatted text is returned with " [ERR]" appended.
            return string.Format( GetTermTranslation( term ),  args );
        }
        catch
        {
            Debug.LogError( "Bad term format: " + term );
            return GetTermTranslation( term ) + " [ERR]";
        }
    }
}
