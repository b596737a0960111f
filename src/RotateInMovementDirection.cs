/*
 * Each frame it turns the object to face the way it moved since the last frame, through AngleInfo.
 * It keeps its rotation while standing still.
 */
using UnityEngine;

public class RotateInMovementDirection : MonoBehaviour
{
    Vector3 prevPos;
    Vector3 currentPos;

    void Start()
    {
        prevPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        currentPos = transform.position;
        if (currentPos != prevPos)
            transform.rotation = AngleInfo.INSTANCE.GetAngleBetween(prevPos, currentPos);
        prevPos = currentPos;
    }
}
