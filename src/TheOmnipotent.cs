/*
 * Singleton that checks in Awake for Screenshake, MouseInfo, AngleInfo and AudioManager. For each
 * one not found, it creates a named GameObject carrying that component. The new components
 * register their own INSTANCE when added, so scenes get these singletons without placing them by
 * hand.
 */
using UnityEngine;

public class TheOmnipotent : MonoBehaviour
{
    public static TheOmnipotent INSTANCE;

    private void Awake()
    {
        #region Singleton
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
        else if (INSTANCE != this)
        {
            Destroy(gameObject);
        }
        #endregion

        CheckIfEveryoneIsHere();
    }

    private void CheckIfEveryoneIsHere()
    {
        if (FindObjectOfType<Screenshake>()==null)
        {
            GameObject temp = new GameObject();
            temp.name = "Screenshake";
            temp.AddComponent<Screenshake>();
        }
        if (FindObjectOfType<MouseInfo>() == null)
        {
            GameObject temp = new GameObject();
            temp.name = "MouseInfo";
            temp.AddComponent<MouseInfo>();
        }
        if (FindObjectOfType<AngleInfo>() == null)
        {
            GameObject temp = new GameObject();
            temp.name = "AngleInfo";
            temp.AddComponent<AngleInfo>();
        }

        if (FindObjectOfType<AudioManager>() == null)
        {
            GameObject temp = new GameObject();
            temp.name = "AudioManager";
            temp.AddComponent<AudioManager>();
        }
    }
}
