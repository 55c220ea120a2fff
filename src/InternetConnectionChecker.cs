/*
 * Holds back the ad networks until the device is online. The networks subscribe to
 * StartAdNetworksEvent in their Awake; InitializeAdNetworks raises it once, as soon as the device
 * is reachable. If it is not reachable yet, Update keeps checking and raises it when it becomes so.
 */
using System;
using UnityEngine;

public class InternetConnectionChecker : MonoBehaviour
{
    public static InternetConnectionChecker instance;

    public event Action StartAdNetworksEvent;

    bool requested;
    bool started;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        if (requested && !started)
        {
            TryStart();
        }
    }

    public void InitializeAdNetworks()
    {
        requested = true;
        TryStart();
    }

    void TryStart()
    {
        if (started || Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        started = true;
        if (StartAdNetworksEvent != null)
        {
            StartAdNetworksEvent();
        }
    }
}
