/*
 * Tests the player's reach actions: N punches, M vacuums and Space delivers laughter to the
 * family. The checks cover enemy stun, the laughter, sadness and needs values, camera distance and
 * shake, and the win screen.
 */
using System;
using Xunit;

public class ReachTests
{
    [Fact]
    public void PunchStunsTheEnemyInReachForAWhileAndShakesTheCamera()
    {
        GameScene scene = Player.Type(Player.StartRound(), "1 N");
        float shake = 0;
        // For the 45 frames after N the player stays in an action. The peak shake gain is kept
        // frame by frame because the shake ends before the action does.
        for (int frame = 0; frame < 45; frame++)
        {
            Assert.NotEqual(PlayerActions.None, scene.Player.currentAction);
            scene.Run("1");
            shake = Math.Max(shake, scene.Perlin.m_AmplitudeGain);
        }
        // Five more frames end the punch, so it lasts between 46 and 51 frames.
        Player.Type(scene, "5");
        Assert.Equal(PlayerActions.None, scene.Player.currentAction);
        Assert.Equal(5, shake);
        Assert.Equal("punch", SFXManager.Instance.GetComponent<UnityEngine.AudioSource>().clip.name);
        // Only enemy 0 is in reach at the start of the round, so only it becomes stunned.
        Assert.True(scene.Enemies[0].SuckingState());
        Assert.False(scene.Enemies[1].SuckingState());

        UnityEngine.Vector3 stunnedAt = scene.Enemies[0].transform.position;
        UnityEngine.Vector3 farAt = scene.Enemies[1].transform.position;
        // For 60 frames the stunned enemy keeps its place with Run off, while enemy 1 keeps
        // moving.
        Player.Type(scene, "60");
        Assert.Equal(stunnedAt, scene.Enemies[0].transform.position);
        Assert.False(scene.Enemies[0].animator.GetBool("Run"));
        Assert.NotEqual(farAt, scene.Enemies[1].transform.position);
        // After 500 more frames the stun has worn off and enemy 0 moves again.
        Player.Type(scene, "500");
        Assert.False(scene.Enemies[0].SuckingState());
        Assert.NotEqual(stunnedAt, scene.Enemies[0].transform.position);
    }

    [Fact]
    public void VacuumDrainsOnlyAStunnedEnemyUntilItsStunEnds()
    {
        // Fifteen frames of M with no enemy stunned leave laughter at 0 and bring sadness to 15.
        GameScene scene = Player.Type(Player.StartRound(), "1 M", "14 M");
        Assert.Equal((0, 15), (Constants.LaughValue, Constants.SadnessValue));
        Assert.Equal("Sadness: 15", scene.Hud.sadnessText.text);

        // After a punch and 50 frames, 66 frames of M raise laughter to 5. While M is held, the
        // camera sits at distance 5 with gain 3.
        Player.Type(scene, "1", "1 N", "50", "1 M", "65 M");
        Assert.Equal(5, Constants.LaughValue);
        Assert.Equal("Laughter: 5", scene.Hud.laughText.text);
        Assert.Equal((5f, 3f), (scene.Framing.m_CameraDistance, scene.Perlin.m_AmplitudeGain));

        // 540 more frames of M outlast the stun, after which further M frames change neither
        // laughter nor sadness.
        Player.Type(scene, "540 M");
        int laughter = Constants.LaughValue;
        int sadness = Constants.SadnessValue;
        Player.Type(scene, "60 M");
        Assert.Equal((laughter, sadness), (Constants.LaughValue, Constants.SadnessValue));

        // Thirty frames without M bring the framing back to distance 10 and gain 0.
        Player.Type(scene, "30");
        Assert.Equal((10f, 0f), (scene.Framing.m_CameraDistance, scene.Perlin.m_AmplitudeGain));
    }

    [Fact]
    public void HoldingSpaceAtTheFamilyDeliversLaughter()
    {
        GameScene scene = Player.StartRound();
        Constants.LaughValue = 25;
        // Space held at the start position, away from the family, takes no laughter.
        Player.Type(scene, "1 Space", "60 Space", "1");
        Assert.Equal(25, Constants.LaughValue);

        // After walking down for 60 frames, 32 frames of Space move 10 laughter into the member's
        // 10 needs, so 25 becomes 15 and needs fall to 0.
        Player.Type(scene, "60 DownArrow", "1 Space", "31 Space");
        Assert.Equal((15, 0), (Constants.LaughValue, Constants.FamilyNeedsValue));
        Assert.Equal("Needs: 0", scene.Hud.familyNeedsText.text);
        // Releasing Space ends the action, and no more laughter is taken.
        Player.Type(scene, "1", "60");
        Assert.Equal(PlayerActions.None, scene.Player.currentAction);
        Assert.Equal(15, Constants.LaughValue);

        // Delivery started with N stops when N is released.
        Player.Type(scene, "1 N", "60");
        Assert.Equal(PlayerActions.None, scene.Player.currentAction);
        Assert.Equal(15, Constants.LaughValue);
    }

    [Fact]
    public void ServingTheLastFamilyMemberWinsTheRound()
    {
        GameScene scene = Player.StartRound();
        Constants.LaughValue = 40;
        // With 40 laughter, N at the family followed by 150 frames of Space serves the last member
        // and brings up Views[4]. Return then leads back to Views[0].
        Player.Type(scene, "60 DownArrow", "1 N", "150 Space", "1");
        Assert.True(Player.Shown(scene.Views[4]));
        Player.Type(scene, "1 Return");
        Assert.True(Player.Shown(scene.Views[0]));
    }
}
