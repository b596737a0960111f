/*
 * Checks the soul ball sent toward a landed stone with Mouse1: while the player is hidden in the
 * spiritBall state, the ball waits, follows the line to the stone, can be pushed off it with W,
 * and on arrival moves the player onto the stone, while a ball that meets the ledge fails. The
 * camera follows the ball, then the player.
 */
using UnityEngine;
using Xunit;

public class SoulBallTests : GameTest
{
    static SoulBall Ball => Find<SoulBall>();

    static Vector3 StoneAt => Find<Tombstone>().transform.position;

    // Lands the stone on the lower floor, brings the player down beside it and sends the ball.
    static void SendTheBallAlongTheFloor() => Play("19 D", "30", "1 Mouse1 @452,180", "60", "8 D", "60", "1 Mouse1");

    [Fact]
    public void TheBallWaitsFollowsTheLineIsSteeredAndBringsThePlayerToTheStone()
    {
        SendTheBallAlongTheFloor();
        Vector3 start = PlayerAt;
        Assert.Equal(PlayerController.PlayerState.spiritBall, Player.myState);
        Assert.Equal(1, Posted("tombSucc"));
        // For the first 14 frames the ball holds at the player's spot and the player sprite stays
        // hidden.
        Play("14");
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(start, Ball.transform.position);

        // The ease lets a held push run a little past maxDistanceFromLinearPath, but no further.
        Play("40 W");
        Assert.InRange(Ball.offset.y, 1.5f, 2.6f);
        Assert.Equal(start, PlayerAt);

        Play("90");
        Assert.Null(Ball);
        Assert.Equal(PlayerController.PlayerState.active, Player.myState);
        Assert.True(Player.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(StoneAt.x, PlayerAt.x, 3);
        // On arrival the player takes the stone's x and stands on the lower floor at 0.5.
        Assert.Equal(0.5f, PlayerAt.y, 3);
    }

    [Fact]
    public void ABallThatMeetsTheLedgeFailsAndThePlayerStaysWhereItStood()
    {
        Play("19 D", "30", "1 Mouse1 @430,158", "60", "60 A", "30");
        Vector3 stood = PlayerAt;
        Play("1 Mouse1", "40");

        Assert.Equal(1, Posted("tombFail"));
        Assert.Null(Ball);
        Assert.Equal(PlayerController.PlayerState.active, Player.myState);
        Assert.Equal(Tombstone.State.Stationary, Find<Tombstone>().myState);
        Near(stood, PlayerAt);
        // The sprite comes back only on the frame after the failure.
        Play("1");
        Assert.True(Player.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void TheCameraKeepsItsOffsetToThePlayerAndFollowsTheBall()
    {
        Vector3 offset = new Vector3(0, 1.5f, -10);
        Play("30 A");
        Near(PlayerAt + offset, Find<Camera>().transform.position);

        Play("30 D");
        SendTheBallAlongTheFloor();
        Play("40");
        // The ball has left the player's x, so matching the ball plus the offset shows the camera
        // follows the ball.
        Assert.NotEqual(PlayerAt.x, Ball.transform.position.x);
        Near(Ball.transform.position + offset, Find<Camera>().transform.position);

        Play("90", "20 A");
        Near(PlayerAt + offset, Find<Camera>().transform.position);

        // While the player is a ball and no ball exists, the camera stays where it is.
        Play("1 Mouse1 @440,200", "60", "1 Mouse1");
        Vector3 at = Find<Camera>().transform.position;
        Object.Destroy(Ball.gameObject);
        Play("2");
        Assert.Equal(at, Find<Camera>().transform.position);
    }

    [Fact]
    public void TheBallFacesWhereItMovesAndIsLeftAloneWhileStill()
    {
        SendTheBallAlongTheFloor();
        Vector3 start = PlayerAt;
        Play("10");
        // Still waiting after 10 frames, the ball keeps its default facing.
        Assert.Equal(Vector3.right, Ball.transform.right);

        Play("20");
        // Its right vector points from the start to 0.45 above the stone.
        Vector3 along = (StoneAt + Vector3.up * 0.45f - start).normalized;
        Near(along, Ball.transform.right);
    }
}
