/*
 * Checks that the zoom and sound zones react to the player only once and not to the thrown stone,
 * and that Escape, Ctrl R and the NextScene button load scenes while the AudioManager and
 * Screenshake singletons carry over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : GameTest
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void ZonesActOnceForThePlayerEvenAfterTheStonePassedThrough()
    {
        // The stone flies through the zoom and sound zones first, then is recalled.
        Play("19 D", "30", "1 Mouse1 @460,216", "76", "1 Q");
        Camera camera = Find<Camera>();
        Assert.Equal(5, camera.orthographicSize);

        Play("150 D");
        Assert.Equal(7, camera.orthographicSize);
        Assert.Equal(1, Posted("windHowl"));

        Play("30 A", "150 D");
        Assert.Equal(1, Posted("windHowl"));
        // The camera found before the load reached zoom 8, while the camera found in scene 1
        // afterwards reads 5.
        Assert.Equal(8, camera.orthographicSize);
        Assert.Equal(1, Scene);
        Assert.Equal(5, Find<Camera>().orthographicSize);
    }

    [Fact]
    public void ScenesLoadAndThePlayGoesOnInTheNewOne()
    {
        Play("30 D", "1 Escape");
        Assert.Equal(1, Scene);
        Near(new Vector3(0, 3.5f), PlayerAt);

        Play("30 D", "1 LeftControl R");
        Assert.Equal(1, Scene);
        Near(new Vector3(0, 3.5f), PlayerAt);

        Play("button NextScene", "1");
        Assert.Equal(2, Scene);
        // One playBGM each for the start, Escape, Ctrl R and NextScene gives 4.
        Assert.Equal(4, Posted("playBGM"));
        Assert.Same(Find<AudioManager>(), AudioManager.INSTANCE);
        Assert.Same(Find<Screenshake>(), Screenshake.INSTANCE);
        Play("1 Mouse1 @460,270", "20", "10 D");
        Assert.Equal(Tombstone.State.Flying, Find<Tombstone>().myState);
        Assert.True(PlayerAt.x > 0.5f);

        Assert.False(Application.hasQuit);
        Play("button ExitGame");
        Assert.True(Application.hasQuit);
    }
}
