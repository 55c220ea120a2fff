/*
 * When disabled, starts ad network setup through the connection checker if one exists.
 */
using UnityEngine;

public class TriggerAdsInitialization : MonoBehaviour
{
    private void OnDisable()
    {
        if(InternetConnectionChecker.instance != null)
        {
            InternetConnectionChecker.instance.InitializeAdNetworks();
        }
    }
}
