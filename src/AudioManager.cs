/*
 * Keeps a single AudioManager reachable through INSTANCE, starts the background music on Start,
 * and posts named Wwise events on its own GameObject for other scripts such as CharacterAnimator.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager INSTANCE;
    private void Awake()
    {
        if(INSTANCE == null)
        {
			INSTANCE = this;
        }
        else if(INSTANCE != this)
        {
            // A later copy destroys its whole GameObject, so only the first registered instance
            // stays.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        AkSoundEngine.PostEvent("playBGM", gameObject);
    }

    private void OnDisable()
    {

    }
    // Update is called once per frame
    void Update()
    {
  
    }

    public void PlaySfx(string sfx)
    {
        AkSoundEngine.PostEvent(sfx, gameObject);
    }
}
