/*
 * Positions the camera in LateUpdate. While the player is active it follows the player; in
 * spiritBall it follows the first SoulBall found and stays put if none exists. Awake fixes the
 * follow offset and orthographic size once. It requires a PlayerController, a Tombstone and a
 * Camera on this object.
 */
using UnityEngine;

public class TrackingCamera : MonoBehaviour
{
    GameObject tombstone;
    GameObject player;

    Camera me;
    [Range(2.5f, 10)]
    public int cameraZoom = 5;
    // target starting height
    public Vector3 cameraStartPosition;

    // the distance from the target it will be tracking
    public Vector3 cameraOffset;

    private void Awake()
    {
        player = FindObjectOfType<PlayerController>().gameObject;
        tombstone = FindObjectOfType<Tombstone>().gameObject;
        me = GetComponent<Camera>();

        this.transform.position = cameraStartPosition;
        // The offset keeps the starting framing. Example: start (0,2,−10) with the player at the
        // origin gives offset (0,2,−10), so the camera always sits 2 units above the player at Z
        // −10.
        cameraOffset = cameraStartPosition - player.transform.position;
        me.orthographicSize = cameraZoom;
    }

    private void LateUpdate()
    {
        if (player.GetComponent<PlayerController>().myState == PlayerController.PlayerState.active)
        {
            this.transform.position = player.transform.position + cameraOffset;
        }else if (player.GetComponent<PlayerController>().myState == PlayerController.PlayerState.spiritBall)
        {
            SoulBall ball = FindObjectOfType<SoulBall>();
            if (ball != null)
            {
                this.transform.position = ball.transform.position + cameraOffset;
            }
        }
    }
}
