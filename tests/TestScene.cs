using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens the in-game scene through the host for a new user, and runs host commands.
public static class TestScene
{
    public static InGameController Open(string args = "")
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Prefs.init = false;
        Common.nowStageData = null;
        Time.timeScale = 1;
        GameManager.Instance = new GameManager();
        MultiAIManager.Instance = new MultiAIManager();
        NetworkManager.Instance = new NetworkManager();
        SoundManager.Instance = new SoundManager();
        Host.Start(args.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        return Common.InGameController;
    }

    // A round opened from the lobby, past its countdown.
    public static InGameController Started(string args = "Single 1")
    {
        InGameController game = Open(args);
        Run("wait 2.7");
        return game;
    }

    public static string Text(GameObject item, string path)
    {
        return item.transform.Find(path).GetComponent<UILabel>().text;
    }

    public static int Bullets(InGameController game, int slot)
    {
        return int.Parse(Text(game.weapon[slot], "IconGroup/RemainBullet/RemainBulletLabel"));
    }

    // Runs the lines as typed into the host and returns what it printed.
    public static string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
            {
                Host.Execute(line);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
