using UnityEngine;

public class RotateInMovementDirection : MonoBehaviour
{
    Vector3 prevPos;
    Vector3 currentPos;

    // Update is called once per frame
    void Update()
    {
              
    }
}
