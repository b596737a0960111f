using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the demo level anew through Level and plays it with the example's input lines.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Level.Start();
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Play(line);
        }
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static PlayerController Player => Find<PlayerController>();

    protected static Vector3 PlayerAt => Player.transform.position;

    protected static AnimationSequence.AnimationType Animation => Player.GetComponent<CharacterAnimator>().getActiveSequenceType();

    protected static string SpriteName => Player.GetComponent<SpriteRenderer>().sprite?.name ?? "";

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, $"expected {expected}, got {actual}");

    protected static int Posted(string sound) => AkSoundEngine.posted.Count(s => s == sound);
}
