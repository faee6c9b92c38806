/*
 * Initialises the Facebook SDK if needed, logs an app activation, and keeps its object across
 * scene loads.
 */
using UnityEngine;
using Facebook.Unity;

public class FaceBookManager : MonoBehaviour
{
    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {

            FB.ActivateApp();
        }

        DontDestroyOnLoad(gameObject);
    }


    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Stops game time while the SDK hides the game and restores normal speed when it is shown.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {

            Time.timeScale = 0;
        }
        else
        {

            Time.timeScale = 1;
        }
    }
}
