/*
 * Builds every object of the demo level by hand: static boxes on LevelLayer, a soul ball, the
 * player, rock shards, a tombstone, a camera, three trigger zones, a SceneSwitcher and a
 * TheOmnipotent object. Start clears the engine and registers Build as the scene loader, so any
 * later scene load rebuilds the same level; only the printed index differs. The helpers create an
 * object inactive, add and set up its components, and leave activation to the caller, so Awake is
 * sent only after the fields are in place. The soul ball and the rock shards are never activated;
 * they are only handed to the player controller and the tombstone through their prefab fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the demo level, as a scene file would in Unity; every scene index builds it. Each object
/// is built inactive, its fields set, then activated. The README has the level's table.
/// </summary>
public static class Level
{
    /// <summary>
    /// The player's whatIsLevel and the tombstone's mask both get 1 &lt;&lt; 8 = 256, the bit for
    /// this layer, which Box gives to every static box.
    /// </summary>
    public const int LevelLayer = 8;

    /// <summary>
    /// Starts the game anew: forgets every object and sound, and loads scene 0.
    /// </summary>
    public static void Start()
    {
        // Reset comes first, so objects from a previous run are marked destroyed and compare equal
        // to null before the new level is built.
        Engine.Reset();
        AkSoundEngine.posted.Clear();
        // Frame calls the loader after destroying every object when a scene load is pending, so
        // each scene index rebuilds this same level.
        SceneManager.loader = Build;
        // Scene 0 is built directly, matching the SceneManager.active of 0 that Reset set.
        Build(0);
    }

    /// <summary>
    /// Builds the whole level for any index; the index is only printed. Order matters where a field
    /// refers to an earlier object: the soul ball and the shards must exist before the player and
    /// the tombstone that hold them.
    /// </summary>
    static void Build(int index)
    {
        // Each box is given as an x range and a y range, so the lower floor spans x -13..30 and y
        // -1..0, and its top is at y 0.
        Box("lower floor", -13, 30, -1, 0);
        Box("ledge", -12, 2, 2, 3);
        Box("low block", 6, 8, 1.1f, 2.1f);
        Box("left wall", -13, -12, 0, 10);
        Box("right wall", 20, 21, 0, 10);

        // Left inactive for good, so it gets no Awake or Start and FindObjectOfType does not find
        // it; it only serves as the player's soulball_prefab.
        GameObject soulBall = Make("SoulBall", 0, 0);
        Body(soulBall, true, 0);
        Trigger(soulBall, 0.4f, 0.4f);
        SoulBall ball = soulBall.AddComponent<SoulBall>();
        ball.moveSpeed = 6;
        ball.maxDistanceFromLinearPath = 2;
        soulBall.AddComponent<RotateInMovementDirection>();

        // Starts at y 3.5 with a collider 1 high, so its bottom is at 3.0, level with the top of
        // the ledge (y 2..3, x -12..2).
        GameObject player = Make("Player", 0, 3.5f);
        player.tag = "Player";
        Body(player, false, 3);
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
        player.AddComponent<SpriteRenderer>();
        PlayerController controller = player.AddComponent<PlayerController>();
        PlayerStats stats = ScriptableObject.CreateInstance<PlayerStats>();
        stats.runSpeed = 5;
        stats.jumpStrength = 13;
        Set(controller, "stats", stats);
        controller.whatIsLevel = 1 << LevelLayer;
        // The check points sit relative to the player's centre, on or just past the collider: ray
        // origin at -0.45, just inside the bottom edge at -0.5; ground box at -0.5; side boxes at
        // ±0.45 against a half-width of 0.4; ceiling box at 0.55, 0.05 above the top.
        controller.groundRayOrigin = Child(player, 0, -0.45f);
        controller.groundRaycastLength = 0.2f;
        Set(controller, "myGroundBox", Child(player, 0, -0.5f));
        Set(controller, "myRightBox", Child(player, 0.45f, 0));
        Set(controller, "myLeftBox", Child(player, -0.45f, 0));
        Set(controller, "myCeilingBox", Child(player, 0, 0.55f));
        controller.soulball_prefab = ball;
        player.AddComponent<Fixer>().offset = new Vector2(0, 0.5f);
        // idleL is built once and passed twice, so Throw's nextSequence and the listed IdleL are
        // the same object.
        AnimationSequence idleL = Sequence(AnimationSequence.AnimationType.IdleL, 2);
        // Idle comes first, so it becomes currentSequence. Run has 4 frames with "footstep" on the
        // second, giving sfxs "", "footstep", "", "".
        Animator(player, Sequence(AnimationSequence.AnimationType.Idle, 2), Sequence(AnimationSequence.AnimationType.Run, 4, "", "footstep"),
            Sequence(AnimationSequence.AnimationType.Throw, 3, next: idleL), Sequence(AnimationSequence.AnimationType.Jump, 2), idleL,
            Sequence(AnimationSequence.AnimationType.RunL, 4));
        player.SetActive(true);

        GameObject shards = Make("RockShards", 0, 0);
        // One 3-frame sequence with "rockCrumble" on its second frame and destroyAfterLoop set;
        // the object stays inactive as the tombstone's rockShards_prefab.
        Animator(shards, Sequence(AnimationSequence.AnimationType.Idle, 3, "", "rockCrumble")).destroyAfterLoop = true;

        // Starts at the player's spot (0, 3.5), so its 0.5 by 0.8 trigger lies inside the player's
        // collider there.
        GameObject stone = Make("Tombstone", 0, 3.5f);
        stone.tag = "Tombstone";
        Body(stone, true, 0);
        Trigger(stone, 0.5f, 0.8f);
        stone.AddComponent<SpriteRenderer>();
        Tombstone tombstone = stone.AddComponent<Tombstone>();
        tombstone.mask = 1 << LevelLayer;
        tombstone.stats = ScriptableObject.CreateInstance<TombstoneStats>();
        tombstone.stats.strength = 12;
        tombstone.stats.gravityPull = 3;
        tombstone.stats.bounces = 2;
        tombstone.rockShards_prefab = shards;
        stone.SetActive(true);

        GameObject camera = Make("Camera", 0, 5);
        camera.AddComponent<Camera>();
        TrackingCamera tracking = camera.AddComponent<TrackingCamera>();
        tracking.cameraStartPosition = new Vector3(0, 5, -10);
        tracking.cameraZoom = 5;
        camera.SetActive(true);

        // AddComponent returns the component; .gameObject leads back to the object so it can be
        // activated in the same expression.
        Make("SceneSwitcher", 0, 0).AddComponent<SceneSwitcher>().gameObject.SetActive(true);
        // ZoomZone covers x 10..11. Every zone is 3 high and centred at y 1.5, so it spans y 0..3,
        // just above the lower floor's top.
        Zone("ZoomZone", 10, 11, zone => Set(zone, "changeZoomValue", true), 7);
        Zone("SoundZone", 13, 14, zone =>
        {
            Set(zone, "sound", true);
            zone.soundToPlay = "windHowl";
        }, 5);
        Zone("EndZone", 17, 19, zone =>
        {
            Set(zone, "endGame", true);
            zone.endZoom = 3;
        }, 5);
        Make("TheOmnipotent", 0, 0).AddComponent<TheOmnipotent>().gameObject.SetActive(true);
        Console.WriteLine($"scene {index} loaded");
    }

    // A new object, inactive until its fields are set.
    static GameObject Make(string name, float x, float y)
    {
        // The constructor adds the object to the engine's list and wakes its Transform at once;
        // only components added after SetActive(false) wait for activation.
        GameObject o = new GameObject(name);
        o.SetActive(false);
        o.transform.position = new Vector3(x, y);
        return o;
    }

    static void Box(string name, float xFrom, float xTo, float yFrom, float yTo)
    {
        // Centre is the midpoint of each range and size its extent: the ledge (-12..2, 2..3)
        // becomes a 14 by 1 box centred at (-5, 2.5).
        GameObject o = Make(name, (xFrom + xTo) / 2, (yFrom + yTo) / 2);
        o.layer = LevelLayer;
        o.AddComponent<BoxCollider2D>().size = new Vector2(xTo - xFrom, yTo - yFrom);
        o.SetActive(true);
    }

    static void Zone(string name, float xFrom, float xTo, Action<TriggerZone> setUp, int zoomValue)
    {
        GameObject o = Make(name, (xFrom + xTo) / 2, 1.5f);
        Trigger(o, xTo - xFrom, 3);
        TriggerZone zone = o.AddComponent<TriggerZone>();
        zone.zoomValue = zoomValue;
        // zoomValue is set before setUp runs, so setUp can override it, and both are in place when
        // activation sends Awake.
        setUp(zone);
        o.SetActive(true);
    }

    static void Body(GameObject o, bool kinematic, float gravityScale)
    {
        Rigidbody2D body = o.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        body.gravityScale = gravityScale;
    }

    static void Trigger(GameObject o, float width, float height)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
    }

    static Transform Child(GameObject parent, float x, float y)
    {
        // Check objects are created active and stay so. Each is named after its parent plus "
        // check", so all four of the player's are named "Player check".
        Transform child = new GameObject(parent.name + " check").transform;
        child.SetParent(parent.transform, false);
        child.localPosition = new Vector3(x, y);
        return child;
    }

    static CharacterAnimator Animator(GameObject o, params AnimationSequence[] sequences)
    {
        o.AddComponent<SpriteRenderer>();
        CharacterAnimator animator = o.AddComponent<CharacterAnimator>();
        animator.framesPerSecond = 10;
        animator.allSequences = sequences.ToList();
        // With no sequences this indexing throws IndexOutOfRangeException; both callers pass at
        // least one.
        animator.currentSequence = sequences[0];
        return animator;
    }

    // Blank sprites named after the type, and a sound for each frame ("" for none).
    static AnimationSequence Sequence(AnimationSequence.AnimationType type, int frames, string sfx0 = "", string sfx1 = "", AnimationSequence next = null)
    {
        AnimationSequence s = ScriptableObject.CreateInstance<AnimationSequence>();
        s.myType = type;
        // Sprites are named by type plus frame index, e.g. Run0 to Run3 for a 4-frame Run.
        s.sequence = Enumerable.Range(0, frames).Select(i => new Sprite($"{type}{i}")).ToList();
        // Two leading entries plus frames - 2 blanks give one sound per frame for frames of 2 or
        // more; for 0 or 1, Enumerable.Repeat gets a negative count and throws. A 3-frame sequence
        // with sfx1 "rockCrumble" gives "", "rockCrumble", "".
        s.sfxs = new List<string> { sfx0, sfx1 }.Concat(Enumerable.Repeat("", frames - 2)).ToList();
        s.nextSequence = next;
        return s;
    }

    // Sets a field that Unity's Inspector would set, whatever its access.
    static void Set(object target, string field, object value)
    {
        // Finds instance fields declared on the runtime type, public or not, and non-private
        // inherited ones, but not private fields of base classes; an unknown name makes GetField
        // return null, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
