/*
 * Drives the demo level with Play lines, each a count followed by input names, and checks the
 * player's velocity, facing, animation, sprite, sounds, position and contact gizmo colours.
 * Positions rest on the level's layout: the player's centre stands at 3.5 on the start ground and
 * 0.5 on the lower floor, a ledge's underside lies near 2, and a wall stops the player at x -11.6.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void StartPostsMusicMakesTheHelpersAndPlacesTheCamera()
    {
        Play("1");

        Assert.Equal(1, Posted("playBGM"));
        Assert.NotNull(Screenshake.INSTANCE);
        Assert.NotNull(MouseInfo.INSTANCE);
        Assert.NotNull(AngleInfo.INSTANCE);
        Assert.NotNull(AudioManager.INSTANCE);
        Camera camera = Find<Camera>();
        // The player starts at (0, 3.5); adding the (0, 1.5, -10) offset that SoulBallTests checks
        // gives (0, 5, -10).
        Assert.Equal(new Vector3(0, 5, -10), camera.transform.position);
        Assert.Equal(5, camera.orthographicSize);

        // A second Screenshake removes itself and leaves the camera under the first.
        new GameObject("Screenshake").AddComponent<Screenshake>();
        Play("1");
        Assert.NotNull(Find<Camera>());
        Assert.Equal(Screenshake.INSTANCE.transform, camera.transform.parent);
    }

    [Fact]
    public void RunMovesAtRunSpeedFacingTheSideThenDecaysToIdle()
    {
        Play("20 D");
        Assert.Equal(5, Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(AnimationSequence.AnimationType.Run, Animation);
        Assert.StartsWith("Run", SpriteName);
        Assert.True(Posted("footstep") > 0);

        Play("10 LeftArrow");
        Assert.Equal(-5, Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);

        Play("30");
        // After 30 frames with no input, the leftward velocity has decayed to within 0.01 of zero
        // without turning positive.
        Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.x, -0.01f, 0);
        Assert.Equal(AnimationSequence.AnimationType.Idle, Animation);
        Assert.StartsWith("Idle", SpriteName);
    }

    [Fact]
    public void JumpRisesAndLandsOnTheGround()
    {
        Play("1", "20 Space");
        Assert.True(PlayerAt.y > 5.5f);
        Assert.False(Player.grounded);

        Play("60");
        Assert.Equal(3.5f, PlayerAt.y, 3);
        Assert.True(Player.grounded);
        Play("30");
        Assert.Equal(3.5f, PlayerAt.y, 3);
    }

    [Fact]
    public void NoJumpStartsUnderTheLowBlock()
    {
        Play("80 D", "30");
        Assert.InRange(PlayerAt.x, 6.2f, 7.8f);
        Assert.Equal(0.5f, PlayerAt.y, 3);

        Play("1 Space", "20");
        Assert.Equal(0.5f, PlayerAt.y, 3);
        Assert.True(Player.grounded);
    }

    [Fact]
    public void AJumpUnderTheLedgeStopsAtItsUnderside()
    {
        Play("40 D", "40 A", "30");
        Assert.True(PlayerAt.x < 1.5f);
        Assert.Equal(0.5f, PlayerAt.y, 3);

        float top = 0;
        bool hitCeiling = false;
        Play("1 Space");
        for (int i = 0; i < 40; i++)
        {
            Play("1");
            // Adds half a unit to the centre for the player's top edge, since the centre stands at
            // 0.5 on the floor.
            top = System.Math.Max(top, PlayerAt.y + 0.5f);
            hitCeiling |= Player.againstCeiling;
        }
        Assert.True(hitCeiling);
        // A peak top edge between 1.85 and 2.01 shows the jump was cut short at the ledge's
        // underside.
        Assert.InRange(top, 1.85f, 2.01f);
        Assert.Equal(0.5f, PlayerAt.y, 3);
    }

    [Fact]
    public void ContactBoxesDrawBlackWhereTheyTouchTheLevel()
    {
        Play("1");
        Assert.Equal(new[] { "black", "red", "red", "red" }, Colours());

        Play("20 Space");
        Assert.Equal(new[] { "red", "red", "red", "red" }, Colours());

        // The ceiling box is wider than the player, so against the wall it touches the wall too.
        Play("60", "200 A");
        Assert.Equal(-11.6f, PlayerAt.x, 3);
        // Against the wall the left box and the wider ceiling box turn black along with the ground
        // box; only the right one stays red.
        Assert.Equal(new[] { "black", "red", "black", "black" }, Colours());
    }

    // Ground, right, left and ceiling boxes, in the order PlayerController draws them.
    static string[] Colours() => Gizmos.drawn.ConvertAll(g => g.color.r > 0 ? "red" : "black").ToArray();
}
