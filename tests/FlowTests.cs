/*
 * Drives the scene through whole screens, checking the view shown, the music track, the player's
 * action and the HUD text after each step. One test goes from the menus into a running round; the
 * other lets the clock run out, then follows the loss screens back to Views[0] and into a new
 * round.
 */
using Xunit;

public class FlowTests
{
    [Fact]
    public void ReturnLeadsThroughTheMenusIntoARound()
    {
        // During the first screens Views[0] is up with the menu music, and the player stays
        // Blocked even with N held.
        GameScene scene = Player.Type(GameScene.Build(), "1", "1 N", "1");
        Assert.True(Player.Shown(scene.Views[0]));
        Assert.Equal("MainMenu", Player.Music());
        Assert.Equal(PlayerActions.Blocked, scene.Player.currentAction);

        Player.Type(scene, "1 Return", "1");
        Assert.True(Player.Shown(scene.Views[1]));
        Player.Type(scene, "1 Return");
        Assert.True(Player.Shown(scene.Hud));
        Assert.Equal("Gameplay", Player.Music());
        Assert.Equal(PlayerActions.None, scene.Player.currentAction);
        Assert.Equal("02:00:000", scene.HudTime.text);

        UnityEngine.Vector3 enemyBefore = scene.Enemies[1].transform.position;
        // Thirty frames into the round, the clock has dropped below two minutes and enemy 1 has
        // moved along its path.
        Player.Type(scene, "30");
        Assert.NotEqual(enemyBefore, scene.Enemies[1].transform.position);
        Assert.StartsWith("01:59:", scene.HudTime.text);
    }

    [Fact]
    public void TimeRunningOutLosesTheRoundAndTheNextStartsFresh()
    {
        GameScene scene = Player.StartRound();
        Constants.LaughValue = 7;
        Constants.SadnessValue = 30;
        Constants.CurrentFamilyMemberIndex = 1;

        // 7260 frames outlast the 02:00 clock, so the round ends on Views[3] with the HUD hidden.
        Player.Type(scene, "7260");
        Assert.True(Player.Shown(scene.Views[3]));
        Assert.False(Player.Shown(scene.Hud));
        Player.Type(scene, "1 Return", "1");
        Assert.True(Player.Shown(scene.Views[4]));
        Player.Type(scene, "1 Return", "1");
        Assert.True(Player.Shown(scene.Views[0]));

        Player.Type(scene, "1 Return", "1", "1 Return");
        Assert.True(Player.Shown(scene.Hud));
        // The values set by hand earlier are reset when the next round starts: laughter, sadness
        // and member index go to 0 and needs go to 10.
        Assert.Equal((0, 0, 0, 10), (Constants.LaughValue, Constants.SadnessValue, Constants.CurrentFamilyMemberIndex, Constants.FamilyNeedsValue));
        Assert.Equal("Laughter: 0", scene.Hud.laughText.text);
        Assert.Equal("02:00:000", scene.HudTime.text);
    }
}
