/// <summary>
/// One stage's row from the game data, read by index from stageDatase.
/// </summary>
public class StageData
{
    public int index;
    public string stagePrefName;
    public string mapSceneName;
    public int zombieCount;
    public int score0, score1, score2;
    public int rewardGold0, rewardGold1, rewardGold2;
    public int failRewardGold;
}
