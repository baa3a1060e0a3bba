// The AI partner of a match.
public class MultiAIManager
{
    public static MultiAIManager Instance = new MultiAIManager();

    public bool isMultiAIStart;
    public bool isAiShotShort;
    public float aiBossShotTime;

    // The AI's hit reaches the boss as a received one.
    public void AIBossShot()
    {
        StageController stageController = Common.InGameController.stageController;
        stageController.BossShoot(false, GameDataBase.GetInstance().multi_AI_Damage, stageController.bossHP - GameDataBase.GetInstance().multi_AI_Damage, true);
    }

    public void Reset()
    {
        isAiShotShort = false;
        aiBossShotTime = 0;
    }
}
