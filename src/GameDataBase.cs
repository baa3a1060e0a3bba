/*
 * Holds the game's tables and tuning numbers, deserialized by LitJson from the text asset
 * Data/GameData. LoadData swaps in a new shared instance, so GetInstance returns the default,
 * empty object until LoadData has run. A reference taken before that keeps the old object. Other
 * code reads the lists by index.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GameDataBase
{
    static GameDataBase instance = new GameDataBase();

    public List<StageData> stageDatase = new List<StageData>();
    public List<WeaponData> weaponDatase = new List<WeaponData>();
    public List<SurvivorCardData> survivorCardDatase = new List<SurvivorCardData>();

    public int multiBossHP;
    public int multiPlayTime;
    public int miniGamePlayTime;
    public float multi_AI_ShotDelayTime;
    public int multi_AI_Damage;
    public int interstitialAdGameCount;
    public int inGameTNTBuyPrice;
    public int inGameTNTBuyUpPrice;
    public int stageBonusGold;
    public int stageBonusHP;
    public int stageBonusInfinitiMagazineTime;
    public int miniModeUnLockStageIndex;
    public int infinitiModeUnLockStageIndex;
    public int multiUnLockStageIndex;
    public int weaponMenuUnLockStageIndex;
    public int survivorMenuUnLockStageIndex;
    public int shopMenuUnLockStageIndex;
    public int showReviewPopupStageClearIndex;
    public string marketUrl;

    public static GameDataBase GetInstance()
    {
        return instance;
    }

    public void LoadData()
    {
        TextAsset table = Resources.Load("Data/GameData") as TextAsset;
        // The object LoadData is called on stays unfilled, and only the static instance changes,
        // so callers must read through GetInstance afterwards.
        instance = JsonMapper.ToObject<GameDataBase>(table.text);
    }

    public SurvivorCardData GetSurvivorCardData(int index)
    {
        // Throws ArgumentOutOfRangeException for an index outside the card list.
        return survivorCardDatase[index];
    }
}
