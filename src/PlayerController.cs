/*
 * Drives the player body from keyboard and mouse. Each active frame it refreshes box overlaps and
 * a ground ray, then handles jumping, running or slowing, and choosing Run or Idle animations. The
 * L variants are chosen when the Tombstone is not OnPlayer. When the stone lies stationary, a
 * right click spawns a SoulBall and switches to spiritBall, which freezes and hides the player.
 * TeleportToTombstone or SoulBallFailed return it to active. Tombstone.myState is both read and
 * written here, so the two scripts share that state.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool grounded = true;
    public bool facingRight = true;
   
    /// <summary>
    /// active is normal control. spiritBall is entered only by the right click below and is left
    /// only through TeleportToTombstone or SoulBallFailed.
    /// </summary>
    public enum PlayerState { active, spiritBall };
    public PlayerState myState = PlayerState.active;

    [SerializeField]
    private PlayerStats stats;
    private Rigidbody2D myRb;
    private SpriteRenderer myRenderer;

    [SerializeField]
    public LayerMask whatIsLevel;
    [SerializeField]
    private Transform myGroundBox;
    private Vector2 groundedBox;
    [SerializeField]
    private Transform myRightBox;
    private Vector2 rightWallBox;
    [SerializeField]
    private Transform myLeftBox;
    private Vector2 leftWallBox;
    [SerializeField]
    private Transform myCeilingBox;
    private Vector2 ceilingBox;
    [SerializeField]
    [Range(0, .3f)]
    private float movementSmoothing = .05f; 
    private Vector2 moveVelocity = Vector2.zero;

    private Tombstone myStone;

    public SoulBall soulball_prefab;
    CharacterAnimator animator;
    public bool againstRightWall = false;
    public bool againstLeftWall = false;
    public bool againstCeiling = false;
    bool carryingTombstone = false;
    void Start()
    {
        myStone = FindObjectOfType<Tombstone>();
        animator = GetComponent<CharacterAnimator>();
        // Box sizes are in world units. Ground and ceiling boxes are wide and thin (0.9 by 0.2);
        // wall boxes are narrow and tall (0.2 by 0.8). They stay zero until Start runs.
        groundedBox = new Vector2(0.9f, 0.2f);
        leftWallBox = new Vector2(0.2f, 0.8f);
        rightWallBox = new Vector2(0.2f, 0.8f);
        ceilingBox = new Vector2(0.9f, 0.2f);
        myRb = GetComponent<Rigidbody2D>();
        myRenderer = GetComponent<SpriteRenderer>();
    }


    public float horizontalMove;
    public bool jump;
    public float jumpTimer;
    void Update()
    {
        switch (myState)
        {
            case PlayerState.active:

                myRenderer.enabled = true;
           
                // These flags are refreshed only in the active state; in spiritBall they keep
                // their last values.
                againstCeiling = CollisionCheck(myCeilingBox, ceilingBox);
                againstLeftWall = CollisionCheck(myLeftBox, leftWallBox);
                againstRightWall = CollisionCheck(myRightBox, rightWallBox);
                // Bumping the ceiling while rising from a jump cancels vertical speed once.
                // Clearing jump stops this from repeating on later frames.
                if (againstCeiling == true)
                {
                    if (jump == true)
                    {
                        jump = false;
                        myRb.velocity = new Vector2(myRb.velocity.x, 0);
                    }
                }

                // grounded comes from this downward ray against whatIsLevel, not from myGroundBox;
                // the ground box is only drawn as a gizmo.
                groundedRayHit = Physics2D.Raycast(groundRayOrigin.position, Vector2.down, groundRaycastLength, whatIsLevel);
                if (groundedRayHit)
                {
                    grounded = true;
                }
                else
                {
                    grounded = false;
                }

                // Vertical velocity is zeroed before the impulse, so every jump adds the same
                // speed (jumpStrength divided by body mass) whatever the previous fall speed was.
                if (Input.GetButtonDown("Jump") && grounded == true && !againstCeiling)
                {

                    jump = true;
                    jumpTimer = 0;
                    myRb.velocity = new Vector2(myRb.velocity.x, 0);
                    GetComponent<Fixer>().SetToFixPosition(0.5f);
                    myRb.AddForce(Vector2.up * stats.jumpStrength, ForceMode2D.Impulse);
                }

               

                // Left is checked first, so holding both directions moves left. X velocity is set
                // outright to runSpeed and Y is kept.
                if ((Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)))
                {
                    facingRight = false;
                    myRenderer.flipX = !facingRight;
                    myRb.velocity = new Vector2(Vector3.left.x * stats.runSpeed, myRb.velocity.y);
                    if( myStone.myState == Tombstone.State.OnPlayer)
                        animator.SetSequence(AnimationSequence.AnimationType.Run);
                    else
                        animator.SetSequence(AnimationSequence.AnimationType.RunL);
                }
                else if (Input.GetKey(KeyCode.RightArrow) ||( Input.GetKey(KeyCode.D)))
                {
                    facingRight = true;
                    myRenderer.flipX = !facingRight;
                    myRb.velocity = new Vector2(Vector3.right.x * stats.runSpeed, myRb.velocity.y);
                    if (myStone.myState == Tombstone.State.OnPlayer)
                        animator.SetSequence(AnimationSequence.AnimationType.Run);
                    else
                        animator.SetSequence(AnimationSequence.AnimationType.RunL);
                }
                else
                {
                    // With no direction held, X speed eases toward zero by Lerp with t = deltaTime
                    // × 12. At 60 fps t is 0.2, so 5 becomes 4 in one frame. If deltaTime exceeds
                    // 1/12, t clamps to 1 and the player stops at once.
                    myRb.velocity = new Vector2(Mathf.Lerp(myRb.velocity.x, 0, Time.deltaTime * 12f), myRb.velocity.y);
                   
                    // Idle is not set while Throw plays, so the throw animation started by
                    // Tombstone.GetThrown is not replaced.
                    if (GetComponent<CharacterAnimator>().getActiveSequenceType() != AnimationSequence.AnimationType.Throw)
                    {
                        if (myStone.myState == Tombstone.State.OnPlayer)
                            animator.SetSequence(AnimationSequence.AnimationType.Idle);
                        else
                            animator.SetSequence(AnimationSequence.AnimationType.IdleL);
                    }
                }

                // The SoulBall starts at the player and heads for a point 0.45 units above the
                // tombstone. Tombstone reacts to right click only when OnPlayer, so one press
                // never does both things.
                if (myStone.myState == Tombstone.State.Stationary && Input.GetMouseButtonDown(1))
                {
                    myState = PlayerState.spiritBall;
                    SoulBall b = Instantiate(soulball_prefab);
                    b.transform.position = transform.position; 
                    b.MoveLinear(b.transform.position, myStone.transform.position + Vector3.up * 0.45f);
                }
           
                
                // Q recalls the stone while it is Stationary or Flying by setting its state
                // directly; Tombstone.Update then snaps it to the player.
                if (myStone.myState == Tombstone.State.Stationary || myStone.myState == Tombstone.State.Flying)
                {
                   
                    if (Input.GetKeyDown(KeyCode.Q))
                    {
                        AkSoundEngine.PostEvent("tombRecall", gameObject);
                            myStone.myState = Tombstone.State.OnPlayer;
                    }
                }
                break;
            case PlayerState.spiritBall:

                // Velocity is zeroed every frame, so the hidden body stays where the SoulBall left
                // it.
                myRb.velocity = Vector2.zero;
                myRenderer.enabled = false;
                break;
            default:
                break;
        }
        // Ctrl+R reloads the current level in any player state.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    /// <summary>
    /// Clears jump once the body starts falling, so the ceiling cancel above applies only while
    /// rising.
    /// </summary>
    private void FixedUpdate()
    {
        if (myRb.velocity.y < 0)
        {
            jump = false;
        }
    }

    /// <summary>
    /// Puts the player at the tombstone's current position and resumes active control.
    /// </summary>
    public void TeleportToTombstone()
    {
        transform.position = FindObjectOfType<Tombstone>().transform.position;
        GetComponent<Fixer>().SetToFixPosition(0.5f);
        myState = PlayerState.active;
    }

    /// <summary>
    /// Resumes active control without moving the player.
    /// </summary>
    public void SoulBallFailed()
    {
        myState = PlayerState.active;
    }

    /// <summary>
    /// Tests an unrotated box of boxSize centred on the given transform against whatIsLevel. It
    /// returns true on the first overlapping collider whose GameObject is not the player's own, and
    /// false when nothing else overlaps.
    /// </summary>
    private bool CollisionCheck(Transform myCheckBox, Vector2 boxSize)
    {

        foreach (Collider2D c in Physics2D.OverlapBoxAll(myCheckBox.position, boxSize, 0, whatIsLevel))
        {
            if (c.gameObject != gameObject)
            {
                return true;
            }
        }
        return false;
    }
    

    /// <summary>
    /// Draws each check box black when it detects contact and red when it does not. All four box
    /// transforms must be assigned.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (!grounded)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.black;
        }
        Gizmos.DrawWireCube(myGroundBox.position, groundedBox);

        if (!againstRightWall)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.black;
        }
        Gizmos.DrawWireCube(myRightBox.position, rightWallBox);

        if (!againstLeftWall)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.black;
        }
        Gizmos.DrawWireCube(myLeftBox.position, leftWallBox);

        if (!againstCeiling)
        {
            Gizmos.color = Color.red;
        }
        else
        {
            Gizmos.color = Color.black;
        }
        Gizmos.DrawWireCube(myCeilingBox.position, ceilingBox);
    }

    /// <summary>
    /// Ground detection ray: it starts at groundRayOrigin and is groundRaycastLength long; the hit
    /// is stored each active frame.
    /// </summary>
    public float groundRaycastLength;
    RaycastHit2D groundedRayHit;
    public Transform groundRayOrigin;
}
