/*
 * Singleton that maps the mouse's screen position to world space through the first Camera found in
 * Start. GetMousePointWorldSpace needs Start to have run, because cam is unset before that.
 */
using UnityEngine;

public class MouseInfo : MonoBehaviour
{
    public bool testing= false;
    private Camera cam;
  
    public static MouseInfo INSTANCE;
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
    private void Start()
    {
        cam = FindObjectOfType<Camera>();
    }

    public Vector3 GetMousePointWorldSpace()
    {
        return cam.ScreenToWorldPoint(Input.mousePosition);
    }
    private void Update()
    {
        if(testing)
            GetMousePointWorldSpace();
    }
}
