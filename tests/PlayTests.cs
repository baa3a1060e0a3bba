/*
 * Tests single-player play, mostly on a stage already started by TestScene.Started. It covers
 * weapons, TNT and buying it, scoring and combos, HP, gauges, off-screen arrows, camera turn speed
 * settings, tutorials and the debug panel. Bullets(game, i) reads the magazine of weapon slot i:
 * slot 0 starts as a 30-round rifle and slot 1 as a 5-round sniper. Tests that check saved values
 * reload them into a fresh UserInfo or UserInfoReader instead of trusting Common.mainUserInfo.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void TheRifleFiresAtItsCadenceAndTurnsSlowerWhileHeld()
    {
        InGameController game = TestScene.Started();

        // Holding fire drops the turn speed from 2 to 1 until release. One second of fire leaves
        // 19 to 22 rounds, roughly 8 to 11 shots, and the range allows for frame timing.
        TestScene.Run("OnShoot", "wait 1");
        Assert.Equal(1f, game.playerController.playerCameraController.m_TurnSpeed);
        TestScene.Run("OnNonShoot");
        Assert.InRange(TestScene.Bullets(game, 0), 19, 22);
        Assert.Equal(2f, game.playerController.playerCameraController.m_TurnSpeed);
    }

    [Fact]
    public void TheSniperFiresOncePerPress()
    {
        InGameController game = TestScene.Started();

        // The second OnShoot comes without a release between the presses, so it fires nothing and
        // 4 rounds remain. Only a release followed by a new press fires again, leaving 3.
        TestScene.Run("OnChangeWeapon", "OnShoot", "wait 0.5", "OnShoot", "wait 0.5");
        Assert.Equal(4, TestScene.Bullets(game, 1));
        TestScene.Run("OnNonShoot", "OnShoot", "wait 0.1");
        Assert.Equal(3, TestScene.Bullets(game, 1));
    }

    [Fact]
    public void NothingFiresBeforeTheStageStartsOrWhilePaused()
    {
        // "Single 1" still counts down. A press made before the start fires nothing even while
        // held past the start, and nothing fires while the settings pause is open.
        InGameController game = TestScene.Open("Single 1");

        TestScene.Run("wait 0.5", "OnShoot", "wait 2.5");
        Assert.True(game.isGameStart);
        Assert.Equal(30, TestScene.Bullets(game, 0));
        TestScene.Run("OnSettingButton", "OnShoot", "wait 1");
        Assert.Equal(30, TestScene.Bullets(game, 0));
    }

    [Fact]
    public void ReloadRefillsAfterTheReloadTime()
    {
        InGameController game = TestScene.Started();

        // Reloading takes about 2 seconds: the magazine is still short and reloading at 1.9
        // seconds, then full and idle by 2.1 seconds.
        TestScene.Run("OnShoot", "wait 0.5", "OnNonShoot", "OnReload", "wait 1.9");
        Assert.True(game.playerController.gunController.isWeaponReload);
        Assert.True(TestScene.Bullets(game, 0) < 30);
        TestScene.Run("wait 0.2");
        Assert.Equal(30, TestScene.Bullets(game, 0));
        Assert.False(game.playerController.gunController.isWeaponReload);
    }

    [Fact]
    public void AnEmptyMagazineReloadsByItself()
    {
        InGameController game = TestScene.Started();

        // Five single shots empty the sniper and start a reload by themselves. Pressing fire
        // during the reload does not stop it, and after 2.6 seconds the magazine holds 5 again.
        TestScene.Run("OnChangeWeapon");
        for (int i = 0; i < 5; i++)
        {
            TestScene.Run("OnShoot", "wait 0.1", "OnNonShoot");
        }
        Assert.Equal(0, TestScene.Bullets(game, 1));
        Assert.True(game.playerController.gunController.isWeaponReload);
        TestScene.Run("OnShoot", "wait 2.6");
        Assert.Equal(5, TestScene.Bullets(game, 1));
    }

    [Fact]
    public void AShotgunLoadsShellByShellAndAResultStopsIt()
    {
        InGameController game = TestScene.Started();

        // Debug weapon 2 in slot 0 has a 5-shell magazine. Three shots leave 2 shells, and 0.55
        // seconds of reload adds 2, so shells load one at a time.
        TestScene.Run("DebugChangeWeapon1 2");
        for (int i = 0; i < 3; i++)
        {
            TestScene.Run("OnShoot", "wait 0.1", "OnNonShoot");
        }
        TestScene.Run("OnReload", "wait 0.55");
        Assert.Equal(4, TestScene.Bullets(game, 0));
        // After GameOver and 2 seconds the magazine reads its full 5 and the reload flag is clear.
        TestScene.Run("GameOver", "wait 2");
        Assert.Equal(5, TestScene.Bullets(game, 0));
        Assert.False(game.playerController.gunController.isWeaponReload);
    }

    [Fact]
    public void ChangingToTheSniperShowsItsAimAndScope()
    {
        InGameController game = TestScene.Started();

        // Switching weapons swaps the aim points and scope and reverses the two weapon icons'
        // scale tweens, so the sniper's tween plays backward and the rifle's forward.
        TestScene.Run("OnChangeWeapon");
        Assert.Equal(GunType.SR, game.playerController.gunController.equipGunType);
        Assert.True(game.aimPointSR.activeSelf && game.srScope.activeSelf);
        Assert.False(game.aimPointAR.activeSelf);
        Assert.False(game.weapon[1].GetComponent<TweenScale>().isForward);
        Assert.True(game.weapon[0].GetComponent<TweenScale>().isForward);

        // A sniper shot enlarges the aim point past 1.3, and it returns to exactly 1 within about
        // 0.35 seconds.
        TestScene.Run("OnShoot", "wait 0.05");
        Assert.True(game.aimPointSR.transform.localScale.x > 1.3f);
        TestScene.Run("wait 0.3");
        Assert.Equal(1f, game.aimPointSR.transform.localScale.x);

        // Switching weapons in the middle of that kick resets the sniper aim scale to 1 at once.
        TestScene.Run("OnNonShoot", "OnShoot", "wait 0.02", "OnChangeWeapon");
        Assert.Equal(1f, game.aimPointSR.transform.localScale.x);
        Assert.Equal(GunType.AR, game.playerController.gunController.equipGunType);
        Assert.True(game.aimPointAR.activeSelf);
    }

    [Fact]
    public void ATntIsUsedOnceABlastAndSaved()
    {
        InGameController game = TestScene.Started();

        // Two taps use only one TNT, because the second comes while the blast is active. The count
        // falls from 3 to 2 and is saved immediately, and the blast is over after 1.1 seconds.
        TestScene.Run("OnTntBomb", "OnTntBomb");
        Assert.Equal("2", game.tntLabel.text);
        Assert.True(game.stageController.tntBombController.isBomb);
        UserInfo saved = new UserInfo();
        saved.LoadData();
        Assert.Equal(2, saved.currentTNTCount);
        TestScene.Run("wait 1.1");
        Assert.False(game.stageController.tntBombController.isBomb);
    }

    [Fact]
    public void WithNoTntLeftGoldBuysOneAtARisingPriceThatResetsNextRound()
    {
        InGameController game = TestScene.Started();
        // The first three bombs use the stock of 3; after that gold buys them. Two purchases cost
        // 100 and 150, leaving 750 of 1000, and the shown price rises by 50 to 200. A restart
        // resets the price to 100.
        Common.mainUserInfo.gold = 1000;

        TestScene.Run("OnTntBomb", "wait 1.1", "OnTntBomb", "wait 1.1", "OnTntBomb", "wait 1.1");
        Assert.True(game.inGameTNTBuy.activeSelf);
        Assert.Equal("100", game.inGameTNTBuyPrice.text);
        TestScene.Run("OnTntBomb", "wait 1.1", "OnTntBomb");
        Assert.Equal(750, Common.mainUserInfo.gold);
        Assert.Equal("200", game.inGameTNTBuyPrice.text);
        Assert.True(game.systemMessageObject.activeSelf);

        TestScene.Run("OnSettingButton", "OnGameRestart");
        Assert.Equal(100, GameManager.Instance.totalInGameTNTBuyPrice);
    }

    [Fact]
    public void WithoutGoldThePromptLeadsToTheShopAndClosingItResumes()
    {
        InGameController game = TestScene.Started();
        // With no gold, a fourth bomb pauses the game with a "Not enough gold" dialog. OK closes
        // the dialog and opens the charge shop, and closing the shop restores time and joystick
        // input.
        TestScene.Run("OnTntBomb", "wait 1.1", "OnTntBomb", "wait 1.1", "OnTntBomb", "wait 1.1", "OnTntBomb");
        Assert.Equal(0f, Time.timeScale);

        string shown = TestScene.Run("show", "PopupDialogController.OnOK");
        Assert.Contains("Not enough gold", shown);
        Assert.NotNull(Object.FindObjectOfType<ChargeShopContainer>());
        Assert.Null(Object.FindObjectOfType<PopupDialogController>());

        TestScene.Run("ChargeShopContainer.OnClose");
        Assert.Null(Object.FindObjectOfType<ChargeShopContainer>());
        Assert.Equal(1f, Time.timeScale);
        TestScene.Run("joystick 1");
        Assert.Equal(1f, game.joystickController.GetHorizontalAxis());
    }

    [Fact]
    public void KillsInAChainScoreMoreAndAGapRestartsIt()
    {
        InGameController game = TestScene.Started();

        // The first kill is a headshot: it shows "100 POINT" with the headshot label and is
        // reported as the first kill.
        string output = TestScene.Run("UpdateScore 100 true Zombie_Normal");
        Assert.Contains("first kill True", output);
        Assert.True(game.scoreEffect.activeSelf);
        Assert.Equal("100 POINT", TestScene.Text(game.scoreEffect, "ScoreLabel"));
        Assert.True(game.scoreEffect.transform.Find("ScoreLabel/HeadShotLabel").gameObject.activeSelf);
        // Kills 0.1 seconds apart keep the chain going. Every ten hits in the chain add 50 to each
        // kill, which gives the total and a 21-hit label.
        for (int i = 2; i <= 21; i++)
        {
            TestScene.Run("UpdateScore 100 false Zombie_Normal", "wait 0.1");
        }
        // 100, then 9 x 150, 10 x 200 and 1 x 250.
        Assert.Equal(3700, game.totalScore);
        Assert.Equal("21", TestScene.Text(game.comboObject, "ComboObj/HitLabel"));

        // A 6-second gap restarts the chain, so each of the two later kills scores a plain 100
        // (3700 + 200 = 3900) and the label drops to "1".
        TestScene.Run("wait 6", "UpdateScore 100 false Zombie_Normal", "wait 6", "UpdateScore 100 false Zombie_Normal");
        Assert.Equal(3900, game.totalScore);
        Assert.Equal("1", TestScene.Text(game.comboObject, "ComboObj/HitLabel"));
    }

    [Fact]
    public void InfinitiScoresOneABodyTwoAHeadAndOneMoreInAChain()
    {
        InGameController game = TestScene.Started("Infiniti 0");

        // Infiniti scoring: the body kill is 1, and the headshot is 2 plus 1 for continuing the
        // chain, making 4.
        TestScene.Run("UpdateScore 100 false Zombie_Normal", "UpdateScore 100 true Zombie_Normal");
        Assert.Equal(4, game.totalScore);
    }

    [Fact]
    public void BonusZombiesGiveGoldAnInfiniteMagazineAndHealth()
    {
        InGameController game = TestScene.Started();

        // Each bonus type is checked in turn. Gold goes from 0 to 100. HP goes from 100 - 50 = 50
        // up by 30 to 80. The magazine refills to 30 and does not drain while the infinite effect
        // lasts.
        TestScene.Run("UpdateScore 10 false Zombie_Bonus_Gold");
        Assert.Equal(100, Common.mainUserInfo.gold);
        Assert.True(game.bonusGoldEffect.activeSelf);

        TestScene.Run("PlayerController.UpdatePlayerHp 50 Zombie_Normal", "UpdateScore 10 false Zombie_Bonus_HP");
        Assert.Equal(80f, game.playerController.currentHp);
        Assert.Equal("80", game.hpLabel.text);

        TestScene.Run("OnShoot", "wait 0.5", "OnNonShoot", "UpdateScore 10 false Zombie_Bonus_Magazine");
        Assert.Equal(30, TestScene.Bullets(game, 0));
        Assert.True(game.infinitiMagazine[0].activeSelf);
        Assert.Equal("10", game.infinitiMagazineLabel[0].text);
        TestScene.Run("OnShoot", "wait 1", "OnNonShoot");
        Assert.Equal(30, TestScene.Bullets(game, 0));
        // The infinite label starts at 10 and reads 8 after another second of fire. Nine seconds
        // later the flag and the indicator are both off.
        Assert.Equal("8", game.infinitiMagazineLabel[0].text);
        TestScene.Run("wait 9");
        Assert.False(GameManager.Instance.isGetInfinitiMagazine);
        Assert.False(game.infinitiMagazine[0].activeSelf);
    }

    [Fact]
    public void ASurvivorShotShowsTheSurvivorsCard()
    {
        InGameController game = TestScene.Started();
        // The trailing true marks a survivor shot, so the survivor card replaces the score card.
        // With this survivors array the test expects the Ultra background and the Survivor_Ultra
        // icon.
        Common.mainUserInfo.currentSurvivors = new int[] { -1, 2, -1 };

        TestScene.Run("UpdateScore 100 false Zombie_Normal true");
        Assert.True(game.scoreSurvivorEffect.activeSelf);
        Assert.False(game.scoreEffect.activeSelf);
        Assert.True(game.scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/ULTRA_BG").gameObject.activeSelf);
        Assert.False(game.scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/NORMAL_BG").gameObject.activeSelf);
        Assert.Equal("Survivor_Ultra", game.scoreSurvivorEffect.transform.Find("ScoreLabel/SurvivorShot/Current/Icon").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void DamageFlashesTurnsRedAtThirtyAndEndsTheRoundAtZero()
    {
        InGameController game = TestScene.Started();

        // 60 damage leaves 40 HP: the warning shows and the label stays white. Another 15 leaves
        // 25, which turns the label red, and 40 more clamps the label at 0 and shows the fail
        // result within a second.
        string output = TestScene.Run("PlayerController.UpdatePlayerHp 60 Zombie_Normal");
        Assert.Contains("first damage True", output);
        Assert.True(game.warringUI.activeSelf);
        Assert.Equal(Color.white, game.hpLabel.color);
        TestScene.Run("wait 0.7", "PlayerController.UpdatePlayerHp 15 Zombie_Normal");
        Assert.True(game.warringUI.activeSelf);
        Assert.Equal("25", game.hpLabel.text);
        Assert.Equal(Color.red, game.hpLabel.color);
        TestScene.Run("PlayerController.UpdatePlayerHp 40 Zombie_Normal", "wait 1");
        Assert.Equal("0", game.hpLabel.text);
        Assert.True(game.stageFailResult.activeSelf);
    }

    [Fact]
    public void GaugesFollowTheEnemyAndBossCounts()
    {
        InGameController game = TestScene.Started();

        // The enemy gauge is one minus remaining over total: 1 - 5/20 = 0.75, and the multi gauge
        // follows the boss at 1 - 250/1000 = 0.75. The sniper's fill is 2/5 = 0.4.
        TestScene.Run("UpdateEnemyCount 5 20", "UpdateBossHP 250 1000");
        Assert.Equal(0.75f, game.zombieCountGage.value);
        Assert.Equal(25f, game.zombieCountGageEdge.transform.localPosition.x);
        Assert.Equal(0.75f, game.multiZombieCountGage.value);
        TestScene.Run("UpdateWeaponBulletCount 1 2 5");
        Assert.Equal(0.4f, game.gunRemainBulletGage[1].fillAmount);
        Assert.Equal("2", TestScene.Text(game.weapon[1], "IconGroup/RemainBullet/RemainBulletLabel"));
    }

    [Fact]
    public void ZombieBloodSlowsTheTurnForTwoSeconds()
    {
        InGameController game = TestScene.Started();

        // Zombie blood cuts the turn speed to 0.3, and the default 2 is back after 2.1 seconds.
        TestScene.Run("ShowUIZombieBlood");
        Assert.Equal(0.3f, game.playerController.playerCameraController.m_TurnSpeed);
        Assert.True(game.zombieBlood.gameObject.activeSelf);
        TestScene.Run("wait 2.1");
        Assert.Equal(2f, game.playerController.playerCameraController.m_TurnSpeed);
    }

    [Fact]
    public void OffScreenZombiesGetAnArrowAtTheNearerEdge()
    {
        InGameController game = TestScene.Started();

        // Each zombie is placed at an x, y, z position, and its arrow shares its index. Positive x
        // puts the arrow on the right edge at 640 mirrored, and negative x puts it on the left at
        // -640. The zombie about 100 units away gets the cyan colour and the one about 20 away
        // gets red. The zombie straight ahead gets no arrow.
        TestScene.Run("zombie 100 0 10", "zombie -20 0 5", "zombie 0 0 20", "zombie -50 0 5", "wait 0.1");
        GameObject far = game.arrowObjects[0], near = game.arrowObjects[1];
        Assert.True(far.activeSelf && near.activeSelf);
        Assert.False(game.arrowObjects[2].activeSelf);
        Assert.Equal(640f, far.transform.localPosition.x);
        Assert.Equal(-1f, far.transform.localScale.x);
        Assert.Equal(-640f, near.transform.localPosition.x);
        Assert.Equal(1f, near.transform.localScale.x);
        Assert.Equal(NGUIMath.HexToColor(0x00DFFFFF), far.transform.Find("Arrow").GetComponent<UISprite>().color);
        Assert.Equal(Color.red, near.transform.Find("Arrow").GetComponent<UISprite>().color);

        // A zombie marked dead loses its arrow on the next update.
        game.stageController.zombieContainers[3].isDie = true;
        TestScene.Run("wait 0.1");
        Assert.False(game.arrowObjects[3].activeSelf);
    }

    [Fact]
    public void TurningTheCameraBringsAZombieOnScreen()
    {
        InGameController game = TestScene.Started();

        TestScene.Run("zombie 100 0 10", "wait 0.1");
        Assert.True(game.arrowObjects[0].activeSelf);
        // Turning right for 0.7 seconds brings the x = 100 zombie on screen, and its arrow hides.
        TestScene.Run("joystick 1", "wait 0.7", "joystick 0", "wait 0.1");
        Assert.False(game.arrowObjects[0].activeSelf);
    }

    [Fact]
    public void TheSliderStepsTheTurnSpeedByATenthAndSavesIt()
    {
        InGameController game = TestScene.Started();

        // Moving the slider from its default of 0.5 (speed 2) steps the speed by only 0.1, to 2.1.
        // The slider then snaps to 0.55, consistent with a 1 to 3 range (1 + 0.55 × 2 = 2.1). The
        // label shows the speed times ten, and the value is saved.
        TestScene.Run("OnSettingButton", "slider 0.9");
        Assert.Equal(2.1f, game.playerController.playerCameraController.m_TurnSpeed, 3);
        Assert.Equal(0.55f, game.moveSpeedSlider.sliderValue, 3);
        Assert.Equal("21", TestScene.Text(game.moveSpeedSlider.gameObject, "Thumb/Label"));
        Assert.Equal(2.1f, new UserInfoReader().cameraSpeed, 3);

        // Two down taps take 2.1 to 1.9.
        TestScene.Run("OnSetMoveSpeedButton 0", "OnSetMoveSpeedButton 0");
        Assert.Equal(1.9f, game.playerController.playerCameraController.m_TurnSpeed, 3);
    }

    [Fact]
    public void AHeldButtonRepeatsEveryFifthOfASecondWhilePaused()
    {
        InGameController game = TestScene.Started();

        // Holding the up button for 0.5 seconds inside the settings screen gives two steps, from
        // 2.0 to 2.2. Releasing it stops any further steps.
        TestScene.Run("OnSettingButton", "OnSetMoveSpeedButtonUpKeyPress moveSpeedButtonUp true", "wait 0.5", "OnSetMoveSpeedButtonUpKeyPress moveSpeedButtonUp false", "wait 0.5");
        Assert.Equal(2.2f, game.playerController.playerCameraController.m_TurnSpeed, 3);
    }

    [Fact]
    public void ATapPastTheSlidersEndDoesNothing()
    {
        InGameController game = TestScene.Started();
        TestScene.Run("OnSettingButton");
        // Twelve up taps from 2.0 would reach 3.2, but the speed stops at 3 with the slider at 1.
        for (int i = 0; i < 12; i++)
        {
            TestScene.Run("OnSetMoveSpeedButton 1");
        }
        Assert.Equal(3f, game.playerController.playerCameraController.m_TurnSpeed, 3);
        Assert.Equal(1f, game.moveSpeedSlider.sliderValue, 3);
    }

    /// <summary>
    /// Its constructor runs LoadData, so creating one reads back the saved values without touching
    /// Common.mainUserInfo.
    /// </summary>
    class UserInfoReader : UserInfo
    {
        public UserInfoReader()
        {
            LoadData();
        }
    }

    [Fact]
    public void TheStageTutorialLeadsToTheWeaponChangeTutorial()
    {
        InGameController game = TestScene.Open();
        // Started with no arguments, so the stage tutorial is active. At 2.7 seconds the push-fire
        // step shows and time is stopped.
        TestScene.Run("wait 2.7", "OntutorialPushFire true");
        Assert.True(game.stageTutorial.activeSelf);
        Assert.True(game.tutorialButton.transform.Find("PushFire").gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // Escape, a kill and 1.1 seconds close the stage tutorial and save it as cleared. The
        // weapon-change tutorial then opens, still paused.
        TestScene.Run("key Escape", "UpdateScore 100 false Zombie_Normal", "wait 1.1");
        Assert.False(game.stageTutorial.activeSelf);
        Assert.False(game.stageController.isTutorial);
        Assert.True(new UserInfoReader().isClearStageTuto);
        Assert.True(game.weaponChangeTutorial.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // Starting that tutorial and changing weapon resumes time, sets its flag and hides the
        // circle around the change button.
        TestScene.Run("OnClickWeaponChangeTutorialStart", "OnChangeWeapon");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Common.mainUserInfo.isClearWeaponChangeTuto);
        Assert.False(game.tutorialButton.transform.Find("ChangeWeaponCircle").gameObject.activeSelf);
    }

    [Fact]
    public void TheTntAlarmOpensTheTntTutorialWithATntToThrow()
    {
        InGameController game = TestScene.Started();
        // The weapon-change tutorial is marked done first, and all three TNT are thrown before the
        // alarm fires.
        Common.mainUserInfo.isClearWeaponChangeTuto = true;
        TestScene.Run("OnTntBomb", "wait 1.1", "OnTntBomb", "wait 1.1", "OnTntBomb", "wait 1.1");

        // The alarm opens the TNT tutorial, pauses time and grants one TNT, so the label goes from
        // 0 to 1. Throwing it saves the tutorial as cleared and hides the tutorial buttons.
        TestScene.Run("OnTntWarringlarmUI true");
        Assert.True(game.tntTutorial.activeSelf);
        Assert.True(game.tutorialButton.transform.Find("TNTButtonCircle").gameObject.activeSelf);
        Assert.Equal("1", game.tntLabel.text);
        Assert.Equal(0f, Time.timeScale);

        TestScene.Run("OnClickTNTTutorialStart", "OnTntBomb");
        Assert.True(new UserInfoReader().isClearTNTTuto);
        Assert.False(game.tutorialButton.activeSelf);
        Assert.Equal("0", game.tntLabel.text);
    }

    [Fact]
    public void TheDebugPanelChangesWeaponsTntTurnSpeedAndBounce()
    {
        InGameController game = TestScene.Started();
        GameObject panel = game.debugJoystickMoveButton;

        // The two debug selectors replace the weapon in each slot: slot 0 gets the pistol icon and
        // is equipped as a pistol, and slot 1's magazine becomes 6.
        TestScene.Run("DebugChangeWeapon1 3", "DebugChangeWeapon2 2");
        Assert.Equal("Weapon_PistolThum", game.weapon[0].transform.Find("IconGroup/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal(GunType.Pistol, game.playerController.gunController.equipGunType);
        Assert.Equal(6, TestScene.Bullets(game, 1));

        // Nine up presses show 10 on the panel, and one down press saves a count of 9.
        for (int i = 0; i < 9; i++)
        {
            TestScene.Run("OnTNTSetUp");
        }
        Assert.Equal("10", TestScene.Text(game.debugWeaponSelect, "TNT/Label/TNTCount"));
        TestScene.Run("OnTNTSetDown");
        Assert.Equal(9, Common.mainUserInfo.currentTNTCount);

        // The turn speed moves by 0.1 per press: 2 - 0.2 + 0.1 = 1.9. The smooth toggle shows
        // "Smooth ON" and sets speedSmooth on the camera.
        TestScene.Run("OnDebugJoystickMoveButtonMinus", "OnDebugJoystickMoveButtonMinus", "OnDebugJoystickMoveButtonPlus");
        Assert.Equal("1.9", TestScene.Text(panel, "Label"));
        TestScene.Run("OnDebugJoystickSmoothOnOffButton");
        Assert.Equal("Smooth ON", TestScene.Text(panel, "Smooth/Label"));
        Assert.True(game.playerController.playerCameraController.speedSmooth);

        // The weapon bounce offsets step by 0.1 and are shown with a sign.
        TestScene.Run("OnDebugWeaponBoundButtonX +", "OnDebugWeaponBoundButtonY -");
        Assert.Equal("+0.1", TestScene.Text(panel, "WeaponBound/BoundValue_X"));
        Assert.Equal("-0.1", TestScene.Text(panel, "WeaponBound/BoundValue_Y"));
    }

    [Fact]
    public void DebugTurnSpeedStopsAtZeroAndIsSaved()
    {
        InGameController game = TestScene.Started();

        // Twenty-five down presses from 2 would give -0.5, but the speed stops at 0 and that 0 is
        // saved.
        for (int i = 0; i < 25; i++)
        {
            TestScene.Run("OnDebugJoystickMoveButtonMinus");
        }
        Assert.Equal(0f, game.playerController.playerCameraController.m_TurnSpeed);
        Assert.Equal(0f, new UserInfoReader().cameraSpeed);
    }
}
