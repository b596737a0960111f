/*
 * Finds a CharacterAnimator once in Start. Every frame it branches on the type of that animator's
 * active sequence, with one case per AnimationType value. No branch contains a statement. Update
 * relies on Start having found an animator in the scene.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour
{
    private CharacterAnimator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = FindObjectOfType<CharacterAnimator>();
    }

    private void OnDisable()
    {
    }
    private void Update()
    {
        switch (animator.getActiveSequenceType())
        {
            case AnimationSequence.AnimationType.Idle:

                break;
            case AnimationSequence.AnimationType.Run:
                break;
            case AnimationSequence.AnimationType.Throw:
                break;
            case AnimationSequence.AnimationType.Jump:
                break;
            case AnimationSequence.AnimationType.IdleL:
                break;
            case AnimationSequence.AnimationType.RunL:
                break;
            default:
                break;
        }
    }
}
