// Stand-in for the achievements and leaderboards service: prints what it reports.
using System;

public class SocialManager
{
    public static SocialManager Instance = new SocialManager();

    public void UpdateAchievementDatas()
    {
        Console.WriteLine("Achievements: first kill " + Common.mainUserInfo.achievementFirstKill + ", first damage " + Common.mainUserInfo.achievementFirstDamage);
    }

    public void UpdateLeaderBoard(GamePlayMode mode)
    {
        int score = mode == GamePlayMode.Infiniti ? Common.mainUserInfo.infinitiModeBestScore : Common.mainUserInfo.multiPlayCount;
        Console.WriteLine("Leaderboard " + mode + ": " + score);
    }
}
