/*
 * Controls the thrown tombstone as a three-state machine. While OnPlayer it follows the player
 * hidden, and a right click starts a throw toward the mouse. After 0.26 s it becomes Flying: it
 * moves along its heading at stats.strength and sinks at stats.gravityPull, with a 1-unit ray
 * checking ahead. A hit bounces it, or lands it as Stationary when the surface normal points
 * straight up. After 3.5 s of flight it returns OnPlayer. PlayerController also reads and sets
 * myState.
 */
using UnityEngine;

public class Tombstone : MonoBehaviour
{

    [SerializeField]
    public LayerMask mask;
    public enum State { OnPlayer, Flying, Stationary };
    public State myState = State.OnPlayer;
    public int bouncesLeft = 0;
    private bool hasHitWall = false;
    /// <summary>
    /// Travel direction after the latest bounce; it is zero until a surface is hit.
    /// </summary>
    private Vector3 newDirection = Vector3.zero;
    public float yForce;
    public float xForce;
    /// <summary>
    /// Seconds spent in Flying; the other states keep it at zero.
    /// </summary>
    public float flyTime;
    SpriteRenderer rend;
    GameObject player;
    public TombstoneStats stats;
    public GameObject rockShards_prefab;
    private Rigidbody2D tombstoneRb;
    private Rigidbody2D playerRb;

    /// <summary>
    /// Requires a PlayerController in the scene, since its GameObject is used without a check.
    /// </summary>
    private void Awake()
    {
        player = FindObjectOfType<PlayerController>().gameObject;
        tombstoneRb = GetComponent<Rigidbody2D>();
        playerRb = player.GetComponent<Rigidbody2D>();


    }

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
        player = FindObjectOfType<PlayerController>().gameObject;
        myState = State.OnPlayer;
    }


    // Update is called once per frame
    void Update()
    {

        switch (myState)
        {
            case (State.OnPlayer):
                flyTime = 0;
                // While carried, it is snapped to the player each frame and hidden.
                transform.position = player.transform.position;
                rend.enabled = false;
                if (Input.GetMouseButtonDown(1))
                {
                    GetThrown(AngleInfo.INSTANCE.GetAngleBetween(player.transform.position,MouseInfo.INSTANCE.GetMousePointWorldSpace()));
                }
                break;
            case (State.Flying):


                rend.enabled = true;

                flyTime += Time.deltaTime;

                // Before any hit it moves along its local right, the heading set by GetThrown.
                // After a hit it moves along the normalized reflected direction.
                if (!hasHitWall)
                {
                    transform.position += transform.right * stats.strength * Time.deltaTime;
                }
                else
                {
                    transform.position += newDirection.normalized * stats.strength * Time.deltaTime;
                }
                // The sink rate is constant, not an acceleration. Example: strength 10,
                // gravityPull 2 and heading 0 degrees move it (10, −2) units per second.
                transform.position += Vector3.down * stats.gravityPull * Time.deltaTime;

                // HitLevel rotates the transform to the reflected direction, so this ray keeps
                // looking along the current path.
                RaycastHit2D _hit = Physics2D.Raycast(transform.position, transform.right, 1, mask);
                if (_hit)
                {
                    HitLevel(_hit);
                }

                if (flyTime > 3.5f)
                {
                    AkSoundEngine.PostEvent("tombPickup", gameObject);
                    myState = State.OnPlayer;
                    flyTime = 0;
                }
                break;
            case (State.Stationary):
                flyTime = 0;

                // Left click recalls a resting tombstone.
                if (Input.GetMouseButtonDown(0))
                {
                    myState = State.OnPlayer;
                }
                break;
        }

    }

    /// <summary>
    /// Both Enter and Stay pick it up, so a player already overlapping the stone when it lands
    /// collects it too.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (myState == State.Stationary)
            {
                AkSoundEngine.PostEvent("tombPickup", gameObject);
                myState = State.OnPlayer;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (myState == State.Stationary)
            {
                AkSoundEngine.PostEvent("tombPickup", gameObject);
                myState = State.OnPlayer;
            }
        }
    }

    /// <summary>
    /// Reflects the heading as v − 2(v·n)n about the hit normal. Example: heading (1,0) meeting a
    /// wall with normal (−1,0) becomes (−1,0), a 180-degree rotation. Shards are spawned at the hit
    /// point, rotated to face into the surface along the inverted normal.
    /// </summary>
    private void HitLevel(RaycastHit2D _hit)
    {   
      
        Vector3 hitNormal = _hit.normal;
        Vector3 reflected = Vector3.Reflect(transform.right, hitNormal);
      
        hasHitWall = true;
        newDirection = reflected;

        transform.rotation =  AngleInfo.INSTANCE.GetAngleBetween(_hit.point, _hit.point + new Vector2(newDirection.x, newDirection.y));

        GameObject temp = Instantiate(rockShards_prefab,_hit.point,Quaternion.identity);
        temp.transform.rotation = AngleInfo.INSTANCE.GetAngleBetween(_hit.point, _hit.point + -_hit.normal);

        // Only an exactly upward normal, a flat floor, lands the stone; walls, ceilings and slopes
        // bounce it.
        if (hitNormal.y == 1)
        {
            AkSoundEngine.PostEvent("tombLand",gameObject);
            Screenshake.INSTANCE.Shake(0.09f,0.15f);
            myState = State.Stationary;
            // The angle toward Vector2.up is 90 degrees, so the resting stone's right axis points
            // straight up.
            transform.rotation = AngleInfo.INSTANCE.GetAngleBetween(_hit.point, _hit.point + Vector2.up);
        }
        else
        {
            AkSoundEngine.PostEvent("tombBounce",gameObject);
            Screenshake.INSTANCE.Shake(0.05f, 0.1f);
        }
    }


    /// <summary>
    /// Plays the throw sound and the player's Throw animation, and sets the heading at once. The
    /// stone stays OnPlayer, and keeps following the player, until DoThrow runs.
    /// </summary>
    public void GetThrown(Quaternion rotation)
    {
        AkSoundEngine.PostEvent("mainGuyThrow", gameObject);
        FindObjectOfType<PlayerController>().GetComponent<CharacterAnimator>().SetSequence(AnimationSequence.AnimationType.Throw);

        transform.rotation = rotation;
        // The launch is delayed 0.26 s through Invoke by method name, so renaming DoThrow breaks
        // the throw.
        Invoke("DoThrow", 0.26f);

    }
    /// <summary>
    /// Clears the previous bounce so flight starts along transform.right, and copies the bounce
    /// count from stats.
    /// </summary>
    private void DoThrow()
    {
        newDirection = Vector2.zero;
        hasHitWall = false;
        myState = State.Flying;
        bouncesLeft = stats.bounces;
    }
}
