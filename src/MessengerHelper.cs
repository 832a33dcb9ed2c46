/*
 * Survives scene changes and calls Messenger.Cleanup whenever a new level loads.
 */
using UnityEngine;



public sealed class MessengerHelper : MonoBehaviour
{

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }


    public void OnLevelWasLoaded(int unused)
    {
        Messenger.Cleanup();
    }





}
