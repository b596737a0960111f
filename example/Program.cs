/*
 * Drives the demo from standard input: Main builds the level and passes each line to Play until
 * input ends or the game calls Application.Quit. Play either calls a SceneSwitcher method by name
 * for one frame, or sets the held keys and mouse position and runs a number of frames; after
 * either it prints Status. Status reads the player, its animator and renderer, the tombstone, any
 * soul ball and the camera from the live objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part for the demo: builds the level and plays it from lines typed on standard input,
/// printing a status line after each (the README gives the format).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level.Start();
        string line;
        // hasQuit is tested before reading, so no further line is read after a quit.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Play(line);
        }
    }

    /// <summary>
    /// "N KEY... [@X,Y] [gizmos]" holds the keys for N frames; "button NAME" calls that method of the
    /// level's SceneSwitcher and runs one frame.
    /// </summary>
    public static void Play(string line)
    {
        // Empty entries are dropped, so runs of spaces separate words and a blank line gives no
        // words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Only exactly two words make a button line; "button" with other word counts fails the
        // number test below and is reported as unknown.
        if (words[0] == "button" && words.Length == 2)
        {
            // GetMethod finds only public methods; an unknown name gives null, so nothing is
            // invoked, but a frame still runs and the status still prints.
            typeof(SceneSwitcher).GetMethod(words[1])?.Invoke(Object.FindObjectOfType<SceneSwitcher>(), null);
            // Keys are released for the button frame, so keys named on the next line count as
            // newly pressed for GetKeyDown.
            Input.held.Clear();
            Engine.Frame();
        }
        else if (int.TryParse(words[0], out int frames))
        {
            // Held keys are replaced, not added to: a key named on the previous line and not on
            // this one is released, while one named on both stays held and does not count as
            // pressed again.
            Input.held.Clear();
            foreach (string word in words.Skip(1).Where(w => w != "gizmos"))
            {
                // xy is split for every word but used only for a word starting with @, e.g.
                // "@1.5,2" puts the mouse at (1.5, 2, 0).
                string[] xy = word.TrimStart('@').Split(',');
                if (word.StartsWith('@') && xy.Length == 2 && float.TryParse(xy[0], out float x) && float.TryParse(xy[1], out float y))
                {
                    Input.mousePosition = new Vector3(x, y);
                }
                else if (Enum.TryParse(word, true, out KeyCode key))
                {
                    // The word was matched ignoring case, so "space" adds KeyCode.Space; a numeric
                    // word also parses, "3" giving KeyCode.R.
                    Input.held.Add(key);
                }
                else
                {
                    Console.WriteLine($"unknown key {word}");
                }
            }
            // The loop stops early if a frame calls Application.Quit; a count of 0 or less runs no
            // frame but still sets the keys and prints the status.
            for (int i = 0; i < frames && !Application.hasQuit; i++)
            {
                Engine.Frame();
            }
            if (words.Contains("gizmos"))
            {
                // Frame clears the list before OnDrawGizmos, so only the last frame's cubes print,
                // with any red channel above 0 printed as red and all else as black.
                Gizmos.drawn.ForEach(g => Console.WriteLine($"gizmo {(g.color.r > 0 ? "red" : "black")} at {g.center} size {g.size}"));
            }
        }
        else
        {
            Console.WriteLine($"unknown line: {line}");
            return;
        }
        Console.WriteLine(Status());
    }

    /// <summary>
    /// Needs a live player, tombstone and camera: FindObjectOfType gives null for a missing or
    /// inactive one, and the member access then throws. Only the ball may be absent, printed as
    /// "-".
    /// </summary>
    public static string Status()
    {
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        CharacterAnimator animator = player.GetComponent<CharacterAnimator>();
        SpriteRenderer renderer = player.GetComponent<SpriteRenderer>();
        Tombstone stone = Object.FindObjectOfType<Tombstone>();
        SoulBall ball = Object.FindObjectOfType<SoulBall>();
        Camera camera = Object.FindObjectOfType<Camera>();
        // Positions cast to Vector2 print x and y to two decimals; the camera prints all three
        // coordinates.
        return $"t {Time.time:F2} | scene {SceneManager.GetActiveScene().buildIndex} | player {(Vector2)player.transform.position} {player.myState}"
            + $" grounded {player.grounded} | anim {animator.getActiveSequenceType()} {renderer.sprite?.name ?? "-"}"
            + $" flipX {renderer.flipX} | stone {stone.myState} {(Vector2)stone.transform.position}"
            + $" | ball {(ball == null ? "-" : ((Vector2)ball.transform.position).ToString())} | camera {camera.transform.position} size {camera.orthographicSize}";
    }
}
