/*
 * Checks how a round begins: either opened directly, which starts Stage_01 with its tutorial, or
 * opened from the lobby in each mode given by an InlineData row. It also checks which countdown
 * text each mode shows and whether the single-player or multiplayer gauges appear.
 */
using Xunit;

public class RoundStartTests
{
    [Fact]
    public void DirectOpenCountsDownThenStartsTheStageWithTheTutorial()
    {
        InGameController game = TestScene.Open();

        // At 1 second the countdown reads 1 and the HUD shows the starting values: 100 HP, 3 TNT,
        // 30 rifle rounds and 5 sniper rounds. The stage has not started yet.
        string shown = TestScene.Run("wait 1", "show");
        Assert.Contains("InGameScene/startGroupLabel: 1", shown);
        Assert.Contains("InGameScene/hpLabel: 100", shown);
        Assert.Contains("InGameScene/tntLabel: 3", shown);
        Assert.Contains("weapon0/IconGroup/RemainBullet/RemainBulletLabel: 30", shown);
        Assert.Contains("weapon1/IconGroup/RemainBullet/RemainBulletLabel: 5", shown);
        Assert.False(game.stageController.isStart);

        // By 3 seconds the stage has started, the countdown label is hidden, and the stage
        // tutorial is showing.
        TestScene.Run("wait 2");
        Assert.True(game.isGameStart);
        Assert.True(game.stageController.isStart);
        Assert.Equal("Stage_01", Common.nowStageData.stagePrefName);
        Assert.False(game.startGroupLabel.gameObject.activeSelf);
        Assert.True(game.stageTutorial.activeSelf);
    }

    [Theory]
    [InlineData("Single 1", "2", false)]
    [InlineData("Mini 0", "READY", false)]
    [InlineData("Infiniti 0", "READY", false)]
    [InlineData("Multi 0", "READY", true)]
    [InlineData("Multi 0 ai", "READY", true)]
    public void EachModeStartsItsRoundFromTheLobby(string args, string countdown, bool isMulti)
    {
        InGameController game = TestScene.Open(args);

        // At 0.5 seconds Single shows its countdown digit while the other modes show "READY".
        // Multi modes swap the single gauge for the top view and the multi gauge. Every mode has
        // started by 2.7 seconds, with no tutorial.
        TestScene.Run("wait 0.5");
        Assert.Equal(countdown, game.startGroupLabel.text);
        Assert.Equal(isMulti, game.multiZombieCountGageObject.activeSelf);
        Assert.Equal(isMulti, game.multiTopViewContainer.gameObject.activeSelf);
        Assert.Equal(!isMulti, game.zombieCountGageObject.activeSelf);
        TestScene.Run("wait 2.2");
        Assert.True(game.stageController.isStart);
        Assert.False(game.stageTutorial.activeSelf);
    }
}
