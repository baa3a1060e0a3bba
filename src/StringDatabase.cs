/*
 * Looks up localised text by key; a missing key returns the key itself.
 */
using System.Collections.Generic;

public static class StringDatabase
{
    internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

    public static string GetString(string key)
    {
        string text;
        return strings.TryGetValue(key, out text) ? text : key;
    }
}
