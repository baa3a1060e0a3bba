// Stand-in for the analytics service: each event is printed.
using System;

public class FacebookManager
{
    public static FacebookManager Instance = new FacebookManager();

    public void LogAppEventSingleMode()
    {
        Console.WriteLine("Analytics: SingleMode");
    }

    public void LogAppEventMiniGameClear()
    {
        Console.WriteLine("Analytics: MiniGameClear");
    }

    public void LogAppEventStageClear()
    {
        Console.WriteLine("Analytics: StageClear");
    }

    public void LogAppEventStageFirstClear()
    {
        Console.WriteLine("Analytics: StageFirstClear");
    }

    public void LogAppEventBattle(GamePlayMode mode)
    {
        Console.WriteLine("Analytics: Battle " + mode);
    }
}
