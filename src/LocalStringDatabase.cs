/*
 * Loads the localised text table from Data/LocalString into StringDatabase.strings, which
 * GetString reads.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static class LocalStringDatabase
{
    // Each key's text in the chosen language, English where the table has none.
    public static void Initialize(SystemLanguage language)
    {
        TextAsset table = Resources.Load("Data/LocalString") as TextAsset;
        // Each key maps to a row of texts keyed by language, using SystemLanguage member names
        // such as English.
        Dictionary<string, Dictionary<string, string>> rows = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(table.text);
        // Clearing first drops any key left from an earlier load.
        StringDatabase.strings.Clear();
        foreach (KeyValuePair<string, Dictionary<string, string>> row in rows)
        {
            string text;
            if (!row.Value.TryGetValue(language.ToString(), out text))
            {
                // A row with neither the chosen language nor English throws KeyNotFoundException.
                text = row.Value[SystemLanguage.English.ToString()];
            }
            StringDatabase.strings[row.Key] = text;
        }
    }
}
