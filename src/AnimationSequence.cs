/*
 * Data asset holding an ordered sprite list, a string list, an AnimationType tag that callers pass
 * to SetSequence, and a link to another AnimationSequence.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationSequence", menuName = "AnimationSequence", order = 0)]
public class AnimationSequence : ScriptableObject
{
    public enum AnimationType { Idle, Run, Throw, Jump, IdleL, RunL };
    public List<Sprite> sequence;
    public List<string> sfxs;
    public AnimationType myType;
    public AnimationSequence nextSequence;

}
