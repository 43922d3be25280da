/*
 * Checks moment-to-moment behaviour in a round by running the scene frame by frame: walking and
 * turning, HUD text, the debug countdown, enemy paths, billboard sprites, camera zoom and shake,
 * and the audio singletons. Each test builds a fresh scene, most through Player.StartRound. It
 * then types frame counts and keys and compares positions, rotations, animator parameters and UI
 * text with expected values.
 */
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Passes when the two points are less than 0.1 apart, so motion over many frames need not land
    /// exactly on the expected point.
    /// </summary>
    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.1f, $"expected {expected}, was {actual}");
    }

    private static void AssertFacing(float angle, Transform anchor)
    {
        // Unity's Quaternion == compares by dot product with a small tolerance, so rotations that
        // are almost equal pass.
        Assert.True(anchor.localRotation == Quaternion.Euler(new Vector3(0, angle, 0)), $"not turned to {angle}");
    }

    [Fact]
    public void ArrowKeysWalkAndTurnThePlayer()
    {
        GameScene scene = Player.StartRound();
        Animator animator = scene.Player.animator;
        // Each key held for 12 frames must move the player one unit along its axis and turn the
        // anchor to the listed yaw. PlayerDirection must read 1 for right and up and 0 for left
        // and down.
        foreach ((string key, float angle, float direction, Vector3 step) in new[]
        {
            ("RightArrow", 0f, 1f, new Vector3(1, 0, 0)),
            ("LeftArrow", 180f, 0f, new Vector3(-1, 0, 0)),
            ("UpArrow", -90f, 1f, new Vector3(0, 0, 1)),
            ("DownArrow", 90f, 0f, new Vector3(0, 0, -1)),
        })
        {
            Vector3 before = scene.Player.transform.position;
            Player.Type(scene, "12 " + key);
            AssertNear(before + step, scene.Player.transform.position);
            AssertFacing(angle, scene.Player.rotationAnchor);
            Assert.True(animator.GetBool("Run"));
            Assert.Equal(direction, animator.GetFloat("PlayerDirection"));
        }

        // A frame with no key held clears Run.
        Player.Type(scene, "1");
        Assert.False(animator.GetBool("Run"));
    }

    [Fact]
    public void HudShowsTheRoundAsItChanges()
    {
        GameScene scene = Player.StartRound();

        // A member whose needs are met still takes a delivery to move on, and laughter may go below 0.
        Constants.LaughValue = 15;
        // Over these 151 frames, 91 of them with Space held, laughter falls from 15 to -5, a total
        // of 20. The HUD moves to member 2 with needs back at 10, and the clock reads 01:57.
        Player.Type(scene, "60 DownArrow", "1 Space", "90 Space");
        Assert.Equal("Laughter: -5", scene.Hud.laughText.text);
        Assert.Equal("Family member: 2", scene.Hud.familyMemberText.text);
        Assert.Equal("Needs: 10", scene.Hud.familyNeedsText.text);
        Assert.StartsWith("01:57:", scene.HudTime.text);
    }

    [Fact]
    public void DebugTimersStartOnSAndStopOnD()
    {
        // S again restarts the countdown, so that D stops the only one.
        GameScene scene = Player.Type(GameScene.Build(), "1 S", "30", "1 S", "60");
        // The 60 frames after the second S take one second off a 30-second countdown, so the text
        // reads 00:29 and the bar reads 1 - 1/30, to two decimal places.
        Assert.StartsWith("00:29:", scene.DebugTimerText.text);
        Assert.Equal(1 - 1 / 30f, scene.DebugTimerBar.value, 2);

        Player.Type(scene, "1 D", "1");
        (string, float) stoppedAt = (scene.DebugTimerText.text, scene.DebugTimerBar.value);
        Player.Type(scene, "60");
        Assert.Equal(stoppedAt, (scene.DebugTimerText.text, scene.DebugTimerBar.value));

        // Called directly with 75.5 seconds to check the minutes:seconds:milliseconds format,
        // which gives 01:15:500.
        scene.DebugTimerText.GetComponent<TextTimerView>().UpdateTimerText(75.5f);
        Assert.Equal("01:15:500", scene.DebugTimerText.text);
    }

    [Fact]
    public void EnemiesFollowTheirSplinesFacingTheirWay()
    {
        GameScene scene = Player.StartRound();
        EnemyController enemy = scene.Enemies[1];
        // The checkpoints come at 60, 390 and 570 frames in total. The last lies 4 units from (6,
        // 0, 3) along direction (-12, 0, 3), whose length is √153 ≈ 12.37. The yaws follow the
        // player's mapping: 0 for +x, 90 for -z and 180 for -x.
        foreach ((string frames, Vector3 position, float angle, float direction) in new[]
        {
            ("60", new Vector3(-4, 0, 6), 0f, 1f),
            ("330", new Vector3(6, 0, 5), 90f, 0f),
            ("180", new Vector3(6 - 4 * 12 / 12.37f, 0, 3 + 4 * 3 / 12.37f), 180f, 0f),
        })
        {
            Player.Type(scene, frames);
            AssertNear(position, enemy.transform.position);
            AssertFacing(angle, enemy.rotationAnchor);
            Assert.True(enemy.animator.GetBool("Run"));
            Assert.Equal(direction, enemy.animator.GetFloat("PlayerDirection"));
        }
    }

    [Fact]
    public void BillboardsTakeTheCameraRotationEveryFrame()
    {
        GameScene scene = Player.StartRound();
        // Two different yaws are tried, so a sprite left at the first rotation fails the second
        // pass. The LeftArrow frame lets the scene update after the camera turns.
        foreach (float angle in new[] { 20f, -35f })
        {
            scene.Camera.transform.rotation = Quaternion.Euler(new Vector3(45, angle, 0));
            Player.Type(scene, "1 LeftArrow");
            foreach (Component owner in new Component[] { scene.Player, scene.Enemies[0], scene.Enemies[1] })
            {
                Assert.True(owner.GetComponentInChildren<SpriteRenderer>().transform.rotation == scene.Camera.transform.rotation);
            }
        }
    }

    [Fact]
    public void CameraZoomsGraduallyAndShakesAfterItsDelay()
    {
        // After 1 + 5 frames of M the distance lies strictly between 5 and 10, so the zoom moves
        // over several frames rather than jumping.
        GameScene scene = Player.Type(Player.StartRound(), "1 M", "5 M");
        Assert.InRange(scene.Framing.m_CameraDistance, 5.1f, 9.9f);
        // A shake during the zoom leaves the zoom to reach its target.
        CameraManager.ShakeCamera();
        Player.Type(scene, "20 M");
        // Twenty more frames of M reach the target distance of 5, even with a shake running.
        Assert.Equal(5, scene.Framing.m_CameraDistance);
        Player.Type(scene, "25");

        CameraManager.ShakeCamera();
        // Traced: the gain is still 0 five frames after ShakeCamera, is 5 two frames later, and is
        // back to 0 after seven more.
        Player.Type(scene, "5");
        Assert.Equal(0, scene.Perlin.m_AmplitudeGain);
        Player.Type(scene, "2");
        Assert.Equal(5, scene.Perlin.m_AmplitudeGain);
        Player.Type(scene, "7");
        Assert.Equal(0, scene.Perlin.m_AmplitudeGain);

        // A destroyed manager no longer answers the camera events.
        Object.Destroy(scene.Camera.GetComponent<CameraManager>());
        // With the manager destroyed, holding M no longer moves the gain off 0.
        Player.Type(scene, "1 M");
        Assert.Equal(0, scene.Perlin.m_AmplitudeGain);
    }

    [Fact]
    public void AudioManagersAreMadeOnFirstUseAndPlayClipsByName()
    {
        GameScene.Build();
        // Building the scene creates no SFXManager. The first read of Instance creates one, and
        // later reads return that same object.
        Assert.Null(Object.FindObjectOfType<SFXManager>());
        SFXManager sfx = SFXManager.Instance;
        Assert.Same(sfx, SFXManager.Instance);
        GameObject second = new GameObject("Second SFXManager");
        second.AddComponent<SFXManager>();
        // The GameObject given a second SFXManager ends up destroyed, which Unity's overloaded ==
        // reports as null.
        Assert.True(second == null);

        AudioSource source = sfx.GetComponent<AudioSource>();
        sfx.PlayClip("EnergyAbsorb");
        Assert.Equal(("EnergyAbsorb", false), (source.clip.name, source.loop));
        // An unknown name leaves the previous clip in place.
        sfx.PlayClip("no such clip");
        Assert.Equal("EnergyAbsorb", source.clip.name);
        // The SFX clip above played with loop false, while the music's PlayClip with true makes
        // its source loop.
        MusicManager.Instance.PlayClip("Gameplay", true);
        Assert.True(Player.MusicSource().loop);
    }
}
