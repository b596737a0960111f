/*
 * Plays sprite frame sequences at a fixed rate, switches between sequences looked up by animation
 * type, and posts a sound event on any frame that names one. Start builds the type-to-sequence
 * map, so SetSequence works only after Start has run. Update calls NextFrame every
 * 1/framesPerSecond seconds. At the last frame, NextFrame loops or holds depending on dontLoop,
 * may destroy the object, or chains to nextSequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimator : MonoBehaviour
{

	public int framesPerSecond;
    public float timer;
	public int currentFrame;
    public bool dontLoop;
    public bool destroyAfterLoop;
    public List<AnimationSequence> allSequences;
    public Dictionary<AnimationSequence.AnimationType, AnimationSequence> pairs;
    public AnimationSequence currentSequence;
    private SpriteRenderer rend;
    private void Start()
    {
        pairs = new Dictionary<AnimationSequence.AnimationType, AnimationSequence>();
        
        foreach(AnimationSequence sequence in allSequences)
        {
            // Dictionary.Add throws on a repeated myType, so each type may appear only once in
            // allSequences.
            pairs.Add(sequence.myType, sequence);
        }

        rend = GetComponent<SpriteRenderer>();
        currentFrame = 0;
    }


    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // With framesPerSecond at 10, a frame advances once timer passes 0.1 seconds. Resetting to
        // zero drops any leftover time, and a rate of 0 gives an infinite interval, so no frame
        // ever advances.
        if (timer > (1f / framesPerSecond) && currentSequence != null)
        {
            timer = 0;
            NextFrame();
        }
    }

    void NextFrame()
    {

        if (currentSequence.sequence == null)
            return;

        currentFrame++;

        if (currentFrame >= currentSequence.sequence.Count && !dontLoop)
            currentFrame = 0;

        else if (currentFrame >= currentSequence.sequence.Count && dontLoop)
            currentFrame = currentSequence.sequence.Count - 1;
        
        rend.sprite = currentSequence.sequence[currentFrame];

        // sfxs is indexed by the same frame number, so it needs at least as many entries as the
        // sequence has frames.
        if (!string.IsNullOrEmpty(currentSequence.sfxs[currentFrame]))
        {
            AudioManager.INSTANCE.PlaySfx(currentSequence.sfxs[currentFrame]);
        }


        if (currentFrame == currentSequence.sequence.Count - 1 && destroyAfterLoop)
            Destroy(gameObject);
            

        if(currentFrame == currentSequence.sequence.Count - 1 && currentSequence.nextSequence != null)
        {
            NewSequence(currentSequence.nextSequence);
        }
    }

    void NewSequence(AnimationSequence _sequence)
    {
        // Asking for the sequence already playing returns early, so calling SetSequence every
        // frame doesn't restart it at frame 0.
        if (_sequence == currentSequence)
            return;

        currentSequence = _sequence;
        currentFrame = 0;
    }

    public void SetSequence(AnimationSequence.AnimationType sequenceType)
    {
        NewSequence(GetSequence(sequenceType));
    }

    AnimationSequence GetSequence (AnimationSequence.AnimationType sequenceType)
    {
        return pairs[sequenceType];
    }

    public AnimationSequence.AnimationType getActiveSequenceType()
    {
        if (currentSequence != null)
            return currentSequence.myType;
        else return AnimationSequence.AnimationType.Idle;
    }

}
