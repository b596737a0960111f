/*
 * When the Player enters, it can set the camera's orthographic size, post a sound event by name,
 * and, for end zones, widen the view and load the next scene. It then removes itself. The first
 * Camera and SceneSwitcher found in Awake are the ones used.
 */
using UnityEngine;

public class TriggerZone : MonoBehaviour
{
    private Camera camera;
    private SceneSwitcher sceneSwitcher;
    [Range(2, 10)]
    public int zoomValue = 5;
    public string soundToPlay;
    public int endZoom;
    [SerializeField]
    private bool changeZoomValue;
    [SerializeField]
    private bool sound;
    [SerializeField]
    private bool endGame;

    private void Awake()
    {
        camera = FindObjectOfType<Camera>();
        sceneSwitcher = FindObjectOfType<SceneSwitcher>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (changeZoomValue)
            {
                camera.orthographicSize = zoomValue;
            }
            if (sound)
            {
                AkSoundEngine.PostEvent(soundToPlay, gameObject);
            }
            // An end zone overrides any zoom set above. Example: zoomValue 5 and endZoom 3 give
            // size 8 just before NextScene loads.
            if (endGame)
            {
              camera.orthographicSize = zoomValue + endZoom;
              sceneSwitcher.NextScene();
            }
            // Only this component is destroyed, once the player has entered, so the zone acts
            // once; other colliders pass through it.
            Destroy(this);
        }
    }
}
