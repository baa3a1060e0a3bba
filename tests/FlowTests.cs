/*
 * Drives the in-game scene through TestScene, which runs controller methods, key presses, waits
 * and background events as text commands and returns the text written meanwhile. The tests check
 * the pause menu, the order in which Escape closes things, exit dialogs and lobby menu jumps, when
 * interstitial ads appear, result rewards and medals, unlock and review popups, restarts and
 * next-stage loading. Assertions read the shared Common.mainUserInfo, GameManager.Instance, Time
 * and Prefs state that the commands change. The 2.7 s wait used throughout gets past the start
 * countdown, which begins with the label at 3.
 */
using UnityEngine;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// Searches only live, active objects, so this gives null once the dialog is closed or
    /// destroyed.
    /// </summary>
    static PopupDialogController Popup()
    {
        return Object.FindObjectOfType<PopupDialogController>();
    }

    /// <summary>
    /// Reads the dialog's Desc label; the call throws when no dialog is open, because Popup() is
    /// then null.
    /// </summary>
    static string PopupText()
    {
        return TestScene.Text(Popup().gameObject, "Desc");
    }

    [Fact]
    public void PauseStopsTimeAndTheJoystickAndPausesAReloadSound()
    {
        InGameController game = TestScene.Started();
        // Fires for 0.2 s, then starts a reload and holds the joystick fully to one side, so
        // sound, input and reload can all be checked across the pause.
        TestScene.Run("OnShoot", "wait 0.2", "OnNonShoot", "OnReload", "joystick 1");

        string output = TestScene.Run("OnSettingButton", "wait 3");
        Assert.Contains("Sound paused: reload_ar", output);
        Assert.True(game.pauseObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, game.joystickController.GetHorizontalAxis());
        // After three paused seconds the reload is still running, yet 2.1 s after closing it has
        // finished, so paused time does not count toward it.
        Assert.True(game.playerController.gunController.isWeaponReload);

        output = TestScene.Run("OnCloseSettingButton", "wait 2.1");
        Assert.Contains("Sound resumed: reload_ar", output);
        Assert.Equal(1f, Time.timeScale);
        // The held joystick reads 0 while paused and 1 again after the menu closes.
        Assert.Equal(1f, game.joystickController.GetHorizontalAxis());
        // A count of 30 in slot 0 confirms that the reload completed after the resume.
        Assert.Equal(30, TestScene.Bullets(game, 0));
    }

    [Fact]
    public void TheBackKeyClosesTheTopmostThingFirst()
    {
        InGameController game = TestScene.Open("Single 1");
        // Escape during the countdown must leave the pause menu shut once the countdown is over.
        TestScene.Run("key Escape", "wait 2.7");
        Assert.False(game.pauseObject.activeSelf);

        TestScene.Run("key Escape");
        Assert.True(game.pauseObject.activeSelf);
        // With the exit dialog above the pause menu, one Escape closes only the dialog; the next
        // Escape closes the menu and restores time.
        TestScene.Run("OnExitButton", "key Escape");
        Assert.Null(Popup());
        Assert.True(game.pauseObject.activeSelf);
        TestScene.Run("key Escape");
        Assert.False(game.pauseObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // With the TNT warning and its tutorial up, Escape dismisses the tutorial and records it
        // as seen.
        TestScene.Run("OnTntWarringlarmUI true", "key Escape");
        Assert.False(game.tntTutorial.activeSelf);
        Assert.True(Common.mainUserInfo.isClearTNTTuto);

        // After a game over, Escape opens a dialog whose text mentions the lobby.
        TestScene.Run("GameOver", "wait 1", "key Escape");
        Assert.Contains("lobby", PopupText());
    }

    [Fact]
    public void TheBackKeyWaitsForTheResultButtons()
    {
        InGameController game = TestScene.Started();

        // 0.6 s after a clear the result buttons are still hidden and Escape opens nothing; 3 s
        // later it opens the dialog.
        TestScene.Run("GameClear", "wait 0.6", "key Escape");
        Assert.Null(Popup());
        TestScene.Run("wait 3", "key Escape");
        Assert.NotNull(Popup());
    }

    [Fact]
    public void ExitOpensOneDialogAndItsOkLeavesForTheLobby()
    {
        InGameController game = TestScene.Started();

        // A second OnExitButton must not stack another dialog; exactly one clone exists and time
        // stays frozen.
        TestScene.Run("OnExitButton", "OnExitButton");
        Assert.Single(Engine.sceneObjects, item => item.name == "PopupDialog(Clone)");
        Assert.Equal(0f, Time.timeScale);

        // In Single mode at the default ad count, OK leaves for the lobby without an interstitial,
        // with the jump left at Size and the controller reference cleared.
        string output = TestScene.Run("PopupDialogController.OnOK", "wait 0.1");
        Assert.DoesNotContain("Interstitial", output);
        Assert.Contains("Lobby opened, menu jump: Size", output);
        Assert.Null(Common.InGameController);
    }

    [Fact]
    public void CancellingResumesOnlyWhenNothingIsBehindAndDropsTheMenuJump()
    {
        InGameController game = TestScene.Started();

        // With nothing behind the exit dialog, cancelling restarts both time and play.
        TestScene.Run("OnExitButton", "PopupDialogController.OnCancel");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(game.isGameStart);

        // With the pause menu behind, GoNewItemMenu arms a Weapon jump. Cancelling resets the jump
        // to Size and leaves the game paused.
        TestScene.Run("OnSettingButton", "GoNewItemMenu");
        Assert.Equal(SelectedLobbyType.Weapon, GameManager.Instance.jumpSelectedLobbyMenuType);
        TestScene.Run("PopupDialogController.OnCancel");
        Assert.Equal(SelectedLobbyType.Size, GameManager.Instance.jumpSelectedLobbyMenuType);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.isGameStart);
    }

    [Theory]
    [InlineData("GoStageMenu", "Battle")]
    [InlineData("GoNewWeaponMenu", "Weapon")]
    [InlineData("GoNewSurvivorMenu", "Survivor")]
    [InlineData("GoNewStoreMenu", "Store")]
    public void MenuJumpsLeaveForTheirLobbyMenu(string method, string menu)
    {
        TestScene.Started();

        // Each command's output must name its row's menu; for example, GoNewStoreMenu gives Store.
        Assert.Contains("Lobby opened, menu jump: " + menu, TestScene.Run(method, "wait 0.1"));
    }

    [Fact]
    public void AnInterstitialComesInMiniAndInfinitiAndAfterAReviewOnceTheCountIsReached()
    {
        // Leaving a Mini round shows an interstitial at once.
        TestScene.Started("Mini 0");
        Assert.Contains("Interstitial ad shown", TestScene.Run("OnExitButton", "PopupDialogController.OnOK"));

        TestScene.Started();
        // In Single mode, an ad count of 3 on its own is not enough for an ad.
        GameManager.Instance.showedInterstitialAdCount = 3;
        Assert.DoesNotContain("Interstitial", TestScene.Run("OnExitButton", "PopupDialogController.OnOK"));

        TestScene.Started();
        GameManager.Instance.showedInterstitialAdCount = 3;
        // An ad count of 3 together with a review popup count of 1 does bring the ad.
        Prefs.SetInt(PrefsKeys.ReviewPopupShowCount, 1);
        Assert.Contains("Interstitial ad shown", TestScene.Run("OnExitButton", "PopupDialogController.OnOK"));
    }

    [Fact]
    public void RestartAndNextStageShowAnInterstitialByTheSameRule()
    {
        TestScene.Started("Infiniti 0");
        // Restarting from the pause menu in Infiniti shows an interstitial.
        Assert.Contains("Interstitial ad shown", TestScene.Run("OnSettingButton", "OnGameRestart"));

        TestScene.Started();
        // In Single mode, next stage shows no ad until the same ad count and review count as on
        // exit are set.
        Assert.DoesNotContain("Interstitial", TestScene.Run("GameClear", "wait 4", "OnNextStage"));
        GameManager.Instance.showedInterstitialAdCount = 3;
        Prefs.SetInt(PrefsKeys.ReviewPopupShowCount, 1);
        Assert.Contains("Interstitial ad shown", TestScene.Run("GameClear", "wait 4", "OnNextStage"));
    }

    [Fact]
    public void ClearingTheFrontierStagePaysAMedalAndOpensTheNextMenu()
    {
        InGameController game = TestScene.Open("Single 0");
        // Skips the stage tutorial, equips survivors 0 and 1 and refreshes GameManager's totals
        // from them before the round.
        Common.mainUserInfo.isClearStageTuto = true;
        Common.mainUserInfo.currentSurvivors = new int[] { 0, 1, -1 };
        GameManager.Instance.SetTotalUserCurrentSurvivorsData();
        TestScene.Run("wait 2.7", "UpdateScore 250 false Zombie_Normal", "GameClear", "wait 0.6");

        // The 115 gold is the 100 reward plus the 15 BOOST reward checked below. Clearing the
        // frontier stage also moves currentStageIndex from 0 to 1 and stores a silver medal for
        // the score of 250.
        Assert.Equal(115, Common.mainUserInfo.gold);
        Assert.Equal(1, Common.mainUserInfo.currentStageIndex);
        Assert.Equal(MedalType.Mark_SilverSkull, Common.mainUserInfo.currentMedalTypes[0]);
        Assert.True(game.stageSuccessResult.transform.Find("Info/SilverMedal").gameObject.activeSelf);
        // At 0.6 s the panel already shows the medal but not its buttons.
        Assert.False(game.stageSuccessResult.transform.Find("Buttons").gameObject.activeSelf);

        TestScene.Run("wait 4");
        Assert.Equal("100", TestScene.Text(game.stageSuccessResult, "Info/RewardLabel"));
        Assert.Equal("15", TestScene.Text(game.stageSuccessResult, "Info/BOOSTRewardLabel"));
        // Four seconds later the unlock alarm, the Mini mode popup and the next-stage button are
        // up, and no review popup has been counted.
        Assert.True(game.unLockItemAlarmObject.activeSelf);
        Assert.Equal("Mini mode is open!", PopupText());
        Assert.True(game.stageSuccessResult.transform.Find("Buttons/NextStageButton").gameObject.activeSelf);
        Assert.Equal(0, Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0));
        // OK on the unlock popup jumps to the Battle lobby menu.
        Assert.Contains("menu jump: Battle", TestScene.Run("PopupDialogController.OnOK", "wait 0.1"));
    }

    [Theory]
    [InlineData(2, "Infiniti mode is open!")]
    [InlineData(3, "Multiplayer is open!")]
    [InlineData(4, "The weapon shop is open!")]
    [InlineData(5, "Survivors are open!")]
    public void EachFrontierStageOpensItsOwnMenu(int stageIndex, string popup)
    {
        // Makes the stage before stageIndex the frontier; for example, 3 opens Single 2 with
        // currentStageIndex 2, whose clear shows the Multiplayer popup.
        TestScene.Open("Single " + (stageIndex - 1));
        Common.mainUserInfo.currentStageIndex = stageIndex - 1;
        TestScene.Run("wait 2.7", "GameClear", "wait 3");

        Assert.Equal(popup, PopupText());
    }

    [Fact]
    public void TheLastStageHidesNextAndAReplayKeepsTheBetterMedal()
    {
        InGameController game = TestScene.Open("Single 5");
        Common.mainUserInfo.currentStageIndex = 5;
        // A score of 1800 on the last stage earns gold, and the first clear moves
        // currentStageIndex from 5 to 6.
        TestScene.Run("wait 2.7", "UpdateScore 1800 false Zombie_Normal", "GameClear", "wait 4");
        Assert.Equal("The item shop is open!", PopupText());
        // The last stage shows no next-stage button.
        Assert.False(game.stageSuccessResult.transform.Find("Buttons/NextStageButton").gameObject.activeSelf);
        Assert.Equal(MedalType.Mark_GoldSkull, Common.mainUserInfo.currentMedalTypes[5]);

        // A replay scoring 600 shows bronze on screen, but the stored medal stays gold and
        // currentStageIndex stays at 6.
        TestScene.Run("PopupDialogController.OnCancel", "OnGameRestart", "wait 2.7", "UpdateScore 600 false Zombie_Normal", "GameClear", "wait 4");
        Assert.True(game.stageSuccessResult.transform.Find("Info/BronzeMedal").gameObject.activeSelf);
        Assert.Equal(MedalType.Mark_GoldSkull, Common.mainUserInfo.currentMedalTypes[5]);
        Assert.Equal(6, Common.mainUserInfo.currentStageIndex);
    }

    [Fact]
    public void AReplayPastTheReviewStageAsksOnceForAReviewWhoseOkOpensTheStore()
    {
        InGameController game = TestScene.Open("Single 1");
        // Replaying stage 1 while the frontier is 3 asks for a review and counts it once; OK opens
        // the market URL.
        Common.mainUserInfo.currentStageIndex = 3;
        TestScene.Run("wait 2.7", "GameClear", "wait 3");

        Assert.Equal("Please leave a review in the store.", PopupText());
        Assert.Equal(1, Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0));
        Assert.Contains("Open URL: " + GameDataBase.GetInstance().marketUrl, TestScene.Run("PopupDialogController.OnOK"));

        // A second replay of the same stage asks nothing.
        TestScene.Run("OnGameRestart", "wait 2.7", "GameClear", "wait 3");
        Assert.Null(Popup());
    }

    [Fact]
    public void AFailPaysTheFailReward()
    {
        InGameController game = TestScene.Started();

        // 0.6 s after a game over the fail panel is up and 20 gold has been paid, matching its
        // reward label.
        TestScene.Run("GameOver", "wait 0.6");
        Assert.True(game.stageFailResult.activeSelf);
        Assert.Equal(20, Common.mainUserInfo.gold);
        Assert.Equal("20", TestScene.Text(game.stageFailResult, "Info/RewardLabel"));
    }

    [Fact]
    public void AMiniRoundEndsWithItsTimerAndPaysItsScore()
    {
        InGameController game = TestScene.Started("Mini 0");
        // Only survivor 2 is equipped for this round.
        Common.mainUserInfo.currentSurvivors = new int[] { 2, -1, -1 };
        GameManager.Instance.SetTotalUserCurrentSurvivorsData();

        // The round has not ended at 59 s but has by 60.6 s. It then pays 120 gold for the score
        // of 100, and its buttons appear 3 s later.
        TestScene.Run("UpdateScore 100 false Zombie_Normal", "wait 59");
        Assert.False(game.miniGameSuccessResult.activeSelf);
        TestScene.Run("wait 1.6");
        Assert.True(game.miniGameSuccessResult.activeSelf);
        Assert.Equal(120, Common.mainUserInfo.gold);
        TestScene.Run("wait 3");
        Assert.True(game.miniGameSuccessResult.transform.Find("Buttons").gameObject.activeSelf);
    }

    [Fact]
    public void AnInfinitiRoundPaysThreeTimesItsScoreAndSavesABestScore()
    {
        InGameController game = TestScene.Started("Infiniti 0");

        // The 6 gold is three times the saved best score of 2, and the leaderboard reports that
        // same 2.
        string output = TestScene.Run("UpdateScore 100 true Zombie_Normal", "GameClear", "wait 1");
        Assert.Equal(6, Common.mainUserInfo.gold);
        Assert.Equal(2, Common.mainUserInfo.infinitiModeBestScore);
        Assert.Contains("Leaderboard Infiniti: 2", output);
    }

    [Fact]
    public void NextStageOnTheSameMapSwapsTheStageAndCountsDownAgain()
    {
        InGameController game = TestScene.Started();

        TestScene.Run("GameClear", "wait 4");
        Assert.True(game.stageSuccessResult.activeSelf);
        // Next stage goes to stage index 2, whose clone is Stage_03, resets the label to 3 and
        // starts play after 2.7 s, all in the same scene.
        TestScene.Run("OnNextStage");
        Assert.Equal(2, Common.nowStageData.index);
        Assert.Equal("Stage_03(Clone)", game.stageController.name);
        Assert.False(game.stageSuccessResult.activeSelf);
        Assert.Equal("3", game.startGroupLabel.text);
        TestScene.Run("wait 2.7");
        Assert.True(game.stageController.isStart);
    }

    [Fact]
    public void NextStageOnAnotherMapLoadsThatMapOnTheNextStage()
    {
        TestScene.Started("Single 2");

        // Going on from Single 2 loads the Map_02 scene within 0.5 s. The controller is read again
        // from Common after the load, and it shows Stage_04 with label 4.
        string output = TestScene.Run("GameClear", "wait 4", "OnNextStage", "wait 0.5");
        Assert.Contains("Scene Map_02 loaded", output);
        InGameController game = Common.InGameController;
        Assert.Equal("Stage_04(Clone)", game.stageController.name);
        Assert.Equal("4", game.startGroupLabel.text);
    }

    [Fact]
    public void RestartFromPauseOrResultStartsTheRoundAgain()
    {
        InGameController game = TestScene.Started();
        TestScene.Run("UpdateScore 100 false Zombie_Normal", "OnShoot", "wait 0.5", "OnNonShoot");

        // Restarting from the pause menu closes it, unfreezes time, zeroes the score, refills 30
        // bullets and returns to the countdown.
        TestScene.Run("OnSettingButton", "OnGameRestart");
        Assert.False(game.pauseObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, game.totalScore);
        Assert.Equal(30, TestScene.Bullets(game, 0));
        Assert.False(game.stageController.isStart);

        // Restarting from the fail result also hides that panel and starts play again after 2.7 s.
        TestScene.Run("wait 2.7", "GameOver", "wait 1", "OnGameRestart", "wait 2.7");
        Assert.False(game.stageFailResult.activeSelf);
        Assert.True(game.stageController.isStart);
    }

    [Fact]
    public void BackgroundOpensTheExitDialogOnlyWhenNothingElseIsUp()
    {
        InGameController game = TestScene.Open();
        // Going to the background before OnClickStageTutorialStart opens no dialog.
        TestScene.Run("wait 2.7", "background on");
        Assert.Null(Popup());

        TestScene.Run("OnClickStageTutorialStart", "background on");
        // After OnClickStageTutorialStart it opens the dialog, and a repeat still leaves only one.
        Assert.NotNull(Popup());
        TestScene.Run("background on");
        Assert.Single(Engine.sceneObjects, item => item.name == "PopupDialog(Clone)");

        // After the dialog is cancelled and OnReviewWrite runs, going to the background opens
        // nothing.
        TestScene.Run("PopupDialogController.OnCancel", "OnReviewWrite", "background on");
        Assert.Null(Popup());
    }
}
