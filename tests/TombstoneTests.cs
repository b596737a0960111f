/*
 * Checks the thrown tombstone: the throw animation and flight toward the mouse, landing upright
 * with a shake and crumbling shards, bouncing off a wall, returning after a time limit or on Q,
 * and coming back once landed by Q, left click or walking onto it. Each check advances frames with
 * Play and reads the stone's state, transform, the shake and the sounds posted.
 */
using UnityEngine;
using Xunit;

public class TombstoneTests : GameTest
{
    static Tombstone Stone => Find<Tombstone>();

    // From the ledge's edge, aimed down at the lower floor.
    static void ThrowDownFromTheLedge() => Play("19 D", "30", "1 Mouse1 @430,158");

    // Runs frame by frame until the stone leaves the state; the shake's offset on that frame.
    static float ShakeWhenLeaving(Tombstone.State state)
    {
        // The 120-frame cap ends the wait even if the state never changes.
        for (int i = 0; i < 120 && Stone.myState == state; i++)
        {
            Play("1");
        }
        // The Screenshake object's distance from the origin is taken as the shake offset.
        return Screenshake.INSTANCE.transform.position.magnitude;
    }

    [Fact]
    public void ThrowFliesTowardTheMouseAfterTheThrowAnimation()
    {
        Play("1 Mouse1 @460,270");
        Assert.Equal(1, Posted("mainGuyThrow"));
        Assert.Equal(AnimationSequence.AnimationType.Throw, Animation);
        // After 15 frames the throw animation still holds the stone, hidden, on the player; after
        // 3 more it flies.
        Play("14");
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);
        Assert.False(Stone.GetComponent<SpriteRenderer>().enabled);

        Play("3");
        Assert.Equal(Tombstone.State.Flying, Stone.myState);
        Vector3 before = Stone.transform.position;
        Play("1");
        Vector3 step = Stone.transform.position - before;
        Assert.True(Stone.GetComponent<SpriteRenderer>().enabled);
        // One frame's step at 60 frames a second: 12 * 0.7071 ≈ 8.485 gives x ≈ 0.1414, and the
        // vertical part, 3 lower at 5.485, gives y ≈ 0.0914.
        Assert.Equal(12 * 0.7071f / 60, step.x, 3);
        Assert.Equal((12 * 0.7071f - 3) / 60, step.y, 3);
    }

    [Fact]
    public void LandingStopsUprightShakesAndLeavesShardsThatCrumble()
    {
        ThrowDownFromTheLedge();
        ShakeWhenLeaving(Tombstone.State.OnPlayer);
        float shake = ShakeWhenLeaving(Tombstone.State.Flying);

        Assert.Equal(Tombstone.State.Stationary, Stone.myState);
        Assert.Equal(1, Posted("tombLand"));
        Assert.InRange(shake, 0.0001f, 0.09f);
        // A transform.right of (0, 1) means the stone stands upright after landing.
        Assert.Equal(0, Stone.transform.right.x, 4);
        Assert.Equal(1, Stone.transform.right.y, 4);
        Vector3 landed = Stone.transform.position;
        Assert.InRange(landed.y, 0, 1);

        // Shards that stayed would loop and crumble again.
        Play("60");
        Assert.Equal(1, Posted("rockCrumble"));
        Assert.Equal(landed, Stone.transform.position);

        Play("10 A");
        Assert.Equal(AnimationSequence.AnimationType.RunL, Animation);
        Play("30");
        Assert.Equal(AnimationSequence.AnimationType.IdleL, Animation);
    }

    [Fact]
    public void AWallBouncesTheStoneBackWithAShakeAndShards()
    {
        Play("1 Mouse1 @160,270");
        for (int i = 0; i < 120 && Posted("tombBounce") == 0; i++)
        {
            Play("1");
        }

        Assert.Equal(1, Posted("tombBounce"));
        Assert.InRange(Screenshake.INSTANCE.transform.position.magnitude, 0.0001f, 0.05f);
        // The bounce comes at the left wall, with the stone between -12 and -10.5.
        Assert.InRange(Stone.transform.position.x, -12, -10.5f);
        Assert.Equal(Tombstone.State.Flying, Stone.myState);
        Play("20");
        // Twenty frames later the stone heads right, away from the wall and past -9.
        Assert.True(Stone.transform.right.x > 0.9f);
        Assert.True(Stone.transform.position.x > -9);
        Assert.Equal(1, Posted("rockCrumble"));
    }

    [Fact]
    public void AFlyingStoneReturnsAfterThreeAndAHalfSecondsOrOnQ()
    {
        Play("1 Mouse1 @400,400", "17");
        Assert.Equal(Tombstone.State.Flying, Stone.myState);
        // Flight began between frames 16 and 18, as the throw test shows; 3.5 seconds at 60 frames
        // a second is 210 frames, so at frame 223 the stone still flies and by frame 233 it is
        // back.
        Play("205");
        Assert.Equal(Tombstone.State.Flying, Stone.myState);
        Play("10");
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);
        Assert.Equal(1, Posted("tombPickup"));

        Play("1 Mouse1", "30", "1 Q", "10 D");
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);
        Assert.Equal(1, Posted("tombRecall"));
        Assert.False(Stone.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(PlayerAt, Stone.transform.position);
    }

    [Fact]
    public void ALandedStoneComesBackOnQLeftClickOrWalkingOntoIt()
    {
        ThrowDownFromTheLedge();
        Play("60");
        Assert.Equal(Tombstone.State.Stationary, Stone.myState);
        Play("1 Q");
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);
        Assert.Equal(1, Posted("tombRecall"));

        Play("1 Mouse1", "60");
        Assert.Equal(Tombstone.State.Stationary, Stone.myState);
        Play("1 Mouse0");
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);

        Play("1 Mouse1", "60");
        Assert.Equal(Tombstone.State.Stationary, Stone.myState);
        Play("40 D", "30 A");
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);
        // Q and the left click did not post tombPickup; only walking onto the stone did.
        Assert.Equal(1, Posted("tombPickup"));
        Assert.Equal(PlayerAt, Stone.transform.position);
    }

    [Fact]
    public void AStoneThatLandsOnThePlayerIsPickedUpAtOnce()
    {
        // Aimed at the ledge at the player's feet: the player overlapped the stone all along.
        Play("1 Mouse1 @430,158", "20");
        Assert.Equal(1, Posted("tombLand"));
        Assert.Equal(1, Posted("tombPickup"));
        Assert.Equal(Tombstone.State.OnPlayer, Stone.myState);
    }
}
