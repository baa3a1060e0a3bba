/*
 * Holds game-wide shared state: the main and rival user info and the current stage, which the
 * lobby set-up fills and in-game code reads. It also offers the live in-game controller, the
 * system language, and resource loading with an optional per-path cache.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Common
{
    public static UserInfo mainUserInfo;
    public static StageData nowStageData;
    public static UserInfo[] rivalUserInfo;
    public static bool[] isSaveMultiRivalUserInfo;

    static readonly Dictionary<string, Object> cachedResources = new Dictionary<string, Object>();

    // The live controller of the in-game scene.
    public static InGameController InGameController
    {
        // Searched on every read, and null when no InGameController exists.
        get { return Object.FindObjectOfType<InGameController>(); }
    }

    public static SystemLanguage GetSystemLanguage()
    {
        return Application.systemLanguage;
    }

    /// <summary>
    /// With isCache, the first result for a path is stored, even null, and later cached calls
    /// return it. Without isCache every call loads afresh and leaves the cache alone.
    /// </summary>
    public static Object ResourceLoad(string path, FileType fileType, bool isCache = false)
    {
        if (isCache && cachedResources.ContainsKey(path))
        {
            return cachedResources[path];
        }

        Object resource = Resources.Load(path);
        if (isCache)
        {
            cachedResources[path] = resource;
        }
        return resource;
    }
}
