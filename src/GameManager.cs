/// <summary>
/// Game-wide settings and running totals in one static instance: the play mode, the equipped gun
/// slot, the infinite-magazine state and the survivors' reward bonus.
/// </summary>
public class GameManager
{
    public static GameManager Instance = new GameManager();

    public GamePlayMode gamePlayMode;
    public int gameEquipGunIndex;
    public bool isGetInfinitiMagazine;
    public float infinitiMagazineCurrentTime;
    public int totalInGameTNTBuyPrice;
    public int showedInterstitialAdCount;
    public SelectedLobbyType jumpSelectedLobbyMenuType = SelectedLobbyType.Size;
    public int totalSurvivorsRewardPer;

    // The reward bonus of the survivors in the user's filled slots, in percent.
    public void SetTotalUserCurrentSurvivorsData()
    {
        // Reset to zero first, so running it again does not add twice. Slot values below zero are
        // empty: slots {2, -1, 0} sum the rewardPer of cards 2 and 0.
        totalSurvivorsRewardPer = 0;
        foreach (int survivorIndex in Common.mainUserInfo.currentSurvivors)
        {
            if (survivorIndex > -1)
            {
                totalSurvivorsRewardPer += GameDataBase.GetInstance().GetSurvivorCardData(survivorIndex).rewardPer;
            }
        }
    }
}
