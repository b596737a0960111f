using UnityEngine;

public class RotationTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
      
    }

    private void OnDisable()
    {
     
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
