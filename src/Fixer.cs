/*
 * Each LateUpdate, snaps a grounded, non-jumping player onto the level surface by casting 1.25
 * units down and moving it to the hit point plus offset. fixing reports whether a snap happened
 * this frame.
 */
using UnityEngine;

public class Fixer : MonoBehaviour
{
    private PlayerController playerController;
    public Vector2 offset;
    public bool fixing;
    void Start()
    {
		playerController = GetComponent<PlayerController>();
    }

    private void OnDisable()
    {
        
    }
    void LateUpdate()
    {
		fixing = false;
        if(playerController.grounded && !playerController.jump)
		SetToFixPosition(0);
    }

    public void SetToFixPosition(float extraY)
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 1.25f, playerController.whatIsLevel);


		if(hit)
		{
			transform.position = hit.point + offset;

            transform.position += Vector3.up * extraY;

            fixing = true;
		}
        else fixing = false;
    }
}
