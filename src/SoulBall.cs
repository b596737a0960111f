/*
 * Carries a ball along a straight line once MoveLinear sets its endpoints, while arrow or WASD
 * keys push it off the line by an offset. That offset is limited in size and drawn back to zero
 * near the end. A trigger on layer 8 reports failure to the PlayerController and destroys the
 * ball, and a Tombstone-tagged trigger asks it to teleport instead.
 */
using UnityEngine;

public class SoulBall : MonoBehaviour
{
    bool activated = false;
    Vector3 start;
    Vector3 end;
    Vector3 linearPos;
    public float moveSpeed;
    public float maxDistanceFromLinearPath;
    bool startShrinking;
    float timeWhenShrinkStarted;
    public Vector3 posOnShrinkStart;
    public float distanceFromShrinkStartToGoal;
    public Vector3 offset;
    float shrinkTimer = 0;
    float time;
    void Start()
    {

    }

    private void OnDisable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (activated)
        {
            time += Time.deltaTime;


            float x = offset.x;
            float y = offset.y;
            //Move away from linear
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            {
                offset += Vector3.up * moveSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                offset += Vector3.down * moveSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                offset += Vector3.right * moveSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                offset += Vector3.left * moveSpeed * Time.deltaTime;
            }

            // The limit is applied to x and y as copied before this frame's key input. For
            // example, with a limit of 2 and offset.x at 3, the target x becomes 2.
            x = x > maxDistanceFromLinearPath ? maxDistanceFromLinearPath : x;
            x = x < -maxDistanceFromLinearPath ? -maxDistanceFromLinearPath : x;

            y = y > maxDistanceFromLinearPath ? maxDistanceFromLinearPath : y;
            y = y < -maxDistanceFromLinearPath ? -maxDistanceFromLinearPath : y;

            // Once the ball is within 2 units of the end, shrinkTimer falls to 0, which pulls the
            // target offset onto the straight path.
            x *= shrinkTimer;
            y *= shrinkTimer;

            // Moves the offset 9 × deltaTime of the way toward the target each frame, so input and
            // the pull back blend smoothly.
            offset = Vector3.Lerp(offset, new Vector3(x, y), Time.deltaTime * 9);

            //Move along line
            transform.position = Vector3.Lerp(start, end, time / 1.5f);
            linearPos = transform.position;

            //StartMovingBackTowardsLerp
            if (Vector3.Distance(transform.position, end) < 2)
            {
                // Starting from 1, shrinkTimer hits 0 after about one second spent within 2 units
                // of end.
                shrinkTimer = shrinkTimer > Time.deltaTime ? shrinkTimer - Time.deltaTime : 0;
            }


           


            // The offset is measured from the point on the line, not accumulated into the
            // position.
            transform.position += offset;
        }
    }



    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Hitting wall
        if(collision.gameObject.layer == 8)
        {
            FindObjectOfType<PlayerController>().SoulBallFailed();
            AkSoundEngine.PostEvent("tombFail", this.gameObject);
            Destroy(this.gameObject);
        }
        //Hitting Tombstone
        if(collision.tag == "Tombstone")
        {
            FindObjectOfType<PlayerController>().TeleportToTombstone();
            Destroy(this.gameObject);
        }
    }

    private void OnDrawGizmos()
    {
        if (activated)
        {

        }
    }

    private void OnDestroy()
    {
        Debug.Log("I hit a wall");
    }

    public void MoveLinear(Vector3 _Start, Vector3 _End)
    {
        // Lets the offset reach the full limit again.
        this.shrinkTimer = 1;
        this.activated = true;
        this.start = _Start;
        this.end = _End;
        time = -.15f - .1f;
        AkSoundEngine.PostEvent("tombSucc", gameObject);

    }
}
