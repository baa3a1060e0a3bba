/*
 * Tests the multiplayer round by opening or starting a "Multi 0" scene through TestScene, driving
 * it with text commands passed to TestScene.Run, and checking the text that Run returns along with
 * the controller's fields. Outgoing packets show up as "Sent: " JSON lines in that text. Incoming
 * packets are injected with recv commands built by Recv. Slot reads labels under the numbered
 * player slots of the top view: slot 0 is checked against this player's values and slot 1 against
 * the rival's.
 */
using UnityEngine;
using Xunit;

public class MultiTests
{
    /// <summary>
    /// Builds the path "Player{slot}/{label}" under the top-view container, so slot 1 with
    /// "HPLabel" reads "Player1/HPLabel".
    /// </summary>
    static string Slot(InGameController game, int slot, string label)
    {
        return TestScene.Text(game.multiTopViewContainer.gameObject, "Player" + slot + "/" + label);
    }

    static string Recv(string header, string fields)
    {
        // fields is spliced raw into the JSON object, so it must be comma-separated key/value
        // pairs with no braces. Every packet is attributed to "Rival", the same id that "leave
        // Rival" uses in later tests.
        return "recv {\"header\":\"" + header + "\",\"displayPlayerId\":\"Rival\"," + fields + "}";
    }

    [Fact]
    public void PacketsGoOutOnlyOnceTheStageStarts()
    {
        // Open rather than Started, so the countdown still runs. Nothing may be sent at 0.5
        // seconds, but after 2.7 seconds in total every action produces a packet.
        InGameController game = TestScene.Open("Multi 0");

        Assert.DoesNotContain("Sent", TestScene.Run("wait 0.5", "StageController.BossShoot true 50 0 false", "SendEmotionChat 1"));
        string sent = TestScene.Run("wait 2.2", "StageController.BossShoot true 50 0 false", "PlayerController.UpdatePlayerHp 20 Zombie_Normal", "UpdateScore 100 false Zombie_Normal", "SendEmotionChat 3");
        Assert.Contains("Sent: {\"damege\":50,\"bossHP\":900,\"header\":\"BossHit\",\"displayPlayerId\":\"Me\"}", sent);
        Assert.Contains("Sent: {\"damege\":20,\"playerHP\":80,\"header\":\"PlayerHit\",\"displayPlayerId\":\"Me\"}", sent);
        Assert.Contains("Sent: {\"playerScore\":100,\"header\":\"PlayerScore\",\"displayPlayerId\":\"Me\"}", sent);
        Assert.Contains("\"emoticonIndex\":3,\"header\":\"EmoticonChat\"", sent);
        // The multi gauge reads one minus the boss HP fraction: 900 of 1000 gives 0.1, just as 500
        // gives 0.5 below.
        Assert.Equal(0.1f, game.multiZombieCountGage.value, 3);
        Assert.Equal("80", Slot(game, 0, "HPLabel"));
        Assert.Equal("100", Slot(game, 0, "ScoreLabel"));
        Assert.Equal(100, game.totalScore);
    }

    [Fact]
    public void ReceivedPacketsReachTheBossAndTheRivalsSlotUntilTheMatchEnds()
    {
        InGameController game = TestScene.Started("Multi 0");

        // The two PlayerScore packets, 300 and 50, are added together in the rival's slot to make
        // 350, so a score packet carries an increment rather than a total.
        TestScene.Run(Recv("BossHit", "\"damege\":100,\"bossHP\":500"), Recv("PlayerHit", "\"damege\":30,\"playerHP\":70"), Recv("PlayerScore", "\"playerScore\":300"), Recv("PlayerScore", "\"playerScore\":50"), Recv("EmoticonChat", "\"emoticonIndex\":2"));
        Assert.Equal(500, game.stageController.bossHP);
        Assert.Equal(0.5f, game.multiZombieCountGage.value);
        Assert.Equal("70", Slot(game, 1, "HPLabel"));
        Assert.Equal("350", Slot(game, 1, "ScoreLabel"));

        // The rival's EndGame marks index 1 as ended, but the result stays hidden while this
        // player, index 0, is still playing.
        TestScene.Run(Recv("EndGame", "\"isSuccess\":true"));
        Assert.True(NetworkManager.Instance.isPlayerEndGame[1]);
        Assert.False(game.multiResultContainer.gameObject.activeSelf);

        // Once the app is in the background, incoming packets are no longer applied: the score
        // stays at 350 and the boss HP at 500.
        TestScene.Run("background on", Recv("PlayerScore", "\"playerScore\":50"), Recv("BossHit", "\"damege\":100,\"bossHP\":100"));
        Assert.Equal("350", Slot(game, 1, "ScoreLabel"));
        Assert.Equal(500, game.stageController.bossHP);
    }

    [Fact]
    public void TheMatchEndsWhenThisPlayerAndEverySavedRivalHaveEnded()
    {
        InGameController game = TestScene.Started("Multi 0");

        // A single 1000-damage shot ends the boss. Within a second a successful EndGame goes out
        // and index 0 is marked ended.
        string sent = TestScene.Run("StageController.BossShoot true 1000 0 false", "wait 1");
        Assert.Contains("\"isSuccess\":true,\"header\":\"EndGame\"", sent);
        Assert.True(NetworkManager.Instance.isPlayerEndGame[0]);
        Assert.False(game.multiResultContainer.gameObject.activeSelf);

        // With both indexes ended, the result shows within 0.6 seconds. Its button stays hidden
        // for about another second.
        string output = TestScene.Run(Recv("EndGame", "\"isSuccess\":true"), "wait 0.6");
        Assert.True(game.multiResultContainer.gameObject.activeSelf);
        Assert.True(game.multiResultContainer.transform.Find("Success").gameObject.activeSelf);
        Assert.False(game.multiResultContainer.button.activeSelf);
        Assert.Equal(1, Common.mainUserInfo.multiPlayCount);
        Assert.Contains("Leaderboard Multi: 1", output);
        TestScene.Run("wait 1");
        Assert.True(game.multiResultContainer.button.activeSelf);

        // After the result, a GameOver and a second EndGame send nothing and leave the play count
        // at 1, so the match end is handled only once.
        Assert.DoesNotContain("Sent", TestScene.Run("GameOver", Recv("EndGame", "\"isSuccess\":false"), "wait 1"));
        Assert.Equal(1, Common.mainUserInfo.multiPlayCount);
    }

    [Fact]
    public void TheTimerEndsTheMatchAsAFailure()
    {
        InGameController game = TestScene.Started("Multi 0");

        // The timer reads 1 after 89 seconds, and about 1.1 seconds later a failing EndGame is
        // sent.
        Assert.Contains("timeLabel: 1", TestScene.Run("wait 89", "show"));
        Assert.Contains("\"isSuccess\":false,\"header\":\"EndGame\"", TestScene.Run("wait 1.1"));
        Assert.False(game.multiResultContainer.gameObject.activeSelf);

        TestScene.Run(Recv("EndGame", "\"isSuccess\":false"), "wait 0.6");
        Assert.True(game.multiResultContainer.transform.Find("Fail").gameObject.activeSelf);
    }

    [Fact]
    public void ARivalWhoLeftCountsAsEndedWhenThisPlayerFalls()
    {
        InGameController game = TestScene.Started("Multi 0");

        // A rival who leaves gets a 0 HP label and counts as ended, so this player's fall alone
        // finishes the match. The play count stays at 0 because the result is a failure.
        TestScene.Run("leave Rival");
        Assert.Equal("0", Slot(game, 1, "HPLabel"));
        Assert.True(NetworkManager.Instance.isPlayerEndGame[1]);

        TestScene.Run("PlayerController.UpdatePlayerHp 100 Zombie_Normal", "wait 0.6");
        Assert.True(game.multiResultContainer.transform.Find("Fail").gameObject.activeSelf);
        Assert.Equal(0, Common.mainUserInfo.multiPlayCount);
        TestScene.Run("wait 1", "key Escape");
        // Escape is pressed after the result button has appeared, and it must bring up a dialog.
        Assert.NotNull(Object.FindObjectOfType<PopupDialogController>());
    }

    [Fact]
    public void TheAIPartnerHitsTheBossUntilItFalls()
    {
        // With the "ai" argument a local partner does the damage: 20 boss HP in 1.6 seconds and
        // the boss dead 75 seconds later. Nothing is ever sent, and leaving never prints "Left the
        // room".
        InGameController game = TestScene.Started("Multi 0 ai");

        string sent = TestScene.Run("wait 1.6");
        Assert.DoesNotContain("Sent", sent);
        Assert.Equal(980, game.stageController.bossHP);

        string output = TestScene.Run("wait 75", "wait 0.6");
        Assert.True(game.stageController.bossZombieContainer.isDie);
        Assert.True(game.multiResultContainer.transform.Find("Success").gameObject.activeSelf);
        Assert.False(MultiAIManager.Instance.isAiShotShort);
        Assert.DoesNotContain("Sent", output);

        Assert.DoesNotContain("Left the room", TestScene.Run("OnExitButton", "PopupDialogController.OnOK", "wait 0.1"));
    }

    [Fact]
    public void ADisconnectShowsTheErrorWhoseOkLeavesForTheLobby()
    {
        TestScene.Started("Multi 0");

        TestScene.Run("disconnect");
        Assert.Equal("The connection was closed.", TestScene.Text(Object.FindObjectOfType<PopupDialogController>().gameObject, "Desc"));
        string output = TestScene.Run("PopupDialogController.OnOK", "wait 0.1");
        Assert.Contains("Left the room", output);
        Assert.Contains("Lobby opened", output);
    }

    [Fact]
    public void GoingToTheBackgroundEndsTheMatchForThisPlayer()
    {
        InGameController game = TestScene.Started("Multi 0");

        // In the background the player leaves the room at once. The timer is still at 90 after 2
        // seconds, the multi stage is flagged as ended, and an error dialog is up.
        string output = TestScene.Run("background on", "wait 2", "show");
        Assert.Contains("Left the room", output);
        Assert.Contains("timeLabel: 90", output);
        Assert.True(game.stageController.isMultiEndGame);
        Assert.False(game.isGameStart);
        Assert.NotNull(Object.FindObjectOfType<PopupDialogController>());
    }

    [Fact]
    public void GoingToTheBackgroundOverTheResultShowsNoError()
    {
        InGameController game = TestScene.Started("Multi 0");
        // The rival leaves and this player falls, so the result is already on screen before the
        // app goes to the background.
        TestScene.Run("leave Rival", "GameOver", "wait 0.6");

        TestScene.Run("background on");
        Assert.Null(Object.FindObjectOfType<PopupDialogController>());
    }

    [Fact]
    public void TheSettingButtonAsksToLeaveWithoutPausing()
    {
        InGameController game = TestScene.Started("Multi 0");

        // In multiplayer the setting button does not pause: timeScale stays at 1 and the pause
        // object stays hidden. Joystick input is ignored while the dialog is open and comes back
        // after Cancel.
        TestScene.Run("OnSettingButton", "joystick 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.pauseObject.activeSelf);
        Assert.Equal(0f, game.joystickController.GetHorizontalAxis());
        TestScene.Run("PopupDialogController.OnCancel");
        Assert.Equal(1f, game.joystickController.GetHorizontalAxis());

        string output = TestScene.Run("OnSettingButton", "PopupDialogController.OnOK", "wait 0.1");
        Assert.Contains("Left the room", output);
        Assert.Contains("Lobby opened", output);
    }
}
