/*
 * Singleton that shakes the camera by moving a parent placed at the origin. Shake sets strength
 * and duration, and a new call overwrites a running shake. Each LateUpdate while the timer runs,
 * the parent jumps to a random point within radius strength. Afterwards it eases back to the
 * origin at one unit per second.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour
{
    private bool shaking;
    private float shakeTimer;
    private float shakeStr;

    public static Screenshake INSTANCE;

    private void Awake()
    {
        #region Singleton
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        #endregion

        // The parent starts at the origin, so its position is exactly the shake offset;
        // worldPositionStays keeps the camera where it was.
        transform.position = Vector3.zero;
        FindObjectOfType<Camera>().transform.SetParent(transform,true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void LateUpdate()
    {
        if (shaking && shakeTimer > 0)
        {
            shakeTimer -= Time.deltaTime;

            // Example: strength 0.09 places the offset anywhere within 0.09 units on X and Y, with
            // Z at 0.
            transform.position = Vector3.zero + (Vector3)Random.insideUnitCircle * shakeStr;
        }
        else
        {
            shaking = false;
            if (transform.position != Vector3.zero)
            {
                transform.position = Vector3.MoveTowards(transform.position,Vector3.zero,Time.deltaTime);
            }
        }
    }

    public void Shake(float str,float time)
    {
        shakeStr = str;
        shakeTimer = time;
        shaking = true;
    }
}
