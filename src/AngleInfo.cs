/*
 * Singleton helper that turns the direction from one world point to another into a rotation about
 * the Z axis. The first instance becomes INSTANCE, and any later copy destroys its GameObject.
 */
using UnityEngine;

public class AngleInfo : MonoBehaviour
{
    public bool testing= false;
  
    public static AngleInfo INSTANCE;
    private void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
        else if (INSTANCE != this)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Uses only X and Y of B minus A. Atan2 gives the heading in radians, which is converted to
    /// degrees. Example: A (0,0) and B (0,1) give 90 degrees; equal points give Atan2(0,0) = 0, the
    /// identity rotation.
    /// </summary>
    public Quaternion GetAngleBetween(Vector3 A, Vector3 B)
    {
        Vector3 dir = B - A;

        float angleInRad = Mathf.Atan2(dir.y, dir.x);
        float angleInDeg = angleInRad * Mathf.Rad2Deg;
   
        return Quaternion.AngleAxis(angleInDeg, Vector3.forward);
    }

    private void Update()
    {
        if(testing)
        GetAngleBetween(FindObjectOfType<PlayerController>().transform.position,MouseInfo.INSTANCE.GetMousePointWorldSpace());
    }
}
