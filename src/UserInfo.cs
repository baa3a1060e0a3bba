/*
 * Keeps the player's progress and settings in public fields and stores the whole object as one
 * JSON string under PrefsKeys.UserInfo through Prefs. LoadData copies every public field of a
 * deserialized copy onto this instance, and SetUserGold saves after each change.
 */
using System.Reflection;
using LitJson;

// The player's saved data.
public class UserInfo
{
    public int gold;
    public int currentTNTCount = 3;
    public int currentStageIndex;
    public int[] currentWeapons = { 0, 1 };
    public int[] currentSurvivors = { -1, -1, -1 };
    /// <summary>
    /// Sized from the stage count in GameDataBase each time a UserInfo is built, including the copy
    /// that LoadData deserializes; every entry starts as MedalType.Size.
    /// </summary>
    public MedalType[] currentMedalTypes = NewMedalTypes();
    public float cameraSpeed = 2f;
    public int infinitiModeBestScore;
    public int multiPlayCount;
    public bool isClearStageTuto;
    public bool isClearWeaponChangeTuto;
    public bool isClearTNTTuto;
    public bool achievementFirstKill;
    public bool achievementFirstDamage;
    public bool isNoAdPurchased;
    public float currentHP = 100f;

    static MedalType[] NewMedalTypes()
    {
        MedalType[] medalTypes = new MedalType[GameDataBase.GetInstance().stageDatase.Count];
        for (int i = 0; i < medalTypes.Length; i++)
        {
            medalTypes[i] = MedalType.Size;
        }
        return medalTypes;
    }

    public void LoadData()
    {
        string json = Prefs.GetString(PrefsKeys.UserInfo, "");
        if (json == "")
        {
            return;
        }

        UserInfo saved = JsonMapper.ToObject<UserInfo>(json);
        foreach (FieldInfo field in typeof(UserInfo).GetFields())
        {
            field.SetValue(this, field.GetValue(saved));
        }
    }

    public void SaveData()
    {
        Prefs.SetString(PrefsKeys.UserInfo, JsonMapper.ToJson(this));
    }

    public void SetUserGold(int gold, string reason)
    {
        // Adds to the balance rather than setting it, so a negative amount lowers it, and then
        // rewrites the whole record.
        this.gold += gold;
        SaveData();
    }
}
