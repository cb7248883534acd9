/*
 * Keeps one instance alive across scene loads and initializes or reactivates the Facebook SDK on
 * Awake. While the SDK hides the game, time is paused.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookSDK : MonoBehaviour
{

    private static FacebookSDK instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        if (!FB.IsInitialized)
            FB.Init(InitCallback, OnHideUnity);
        else
            FB.ActivateApp();
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
            FB.ActivateApp();
        else
            Debug.Log("Failed to Initialize the Facebook SDK");
    }

    /// <summary>
    /// A timeScale of 0 freezes time-scaled updates and physics while the game is hidden, and 1
    /// restores normal speed.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }
}
