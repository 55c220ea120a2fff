/*
 * Checks network reachability by starting an asynchronous web read. Start registers the component
 * as the static Instance and runs the first check. OnComplete then sets m_InternetAvailable from
 * whether the read ended without error.
 */
using System;
using System.Net;
using UnityEngine;

public class InternetPing : MonoBehaviour //https://docs.unity3d.com/ScriptReference/Ping.html
{
    public Ping IsOnline;
    public static InternetPing Instance;

    public bool m_InternetAvailable = false;
    public string m_PingAddress = "http://www.baidu.com";

    private const float m_WaitingTime = 3f;
    private float m_PingStartTime = 0.0f;

    private void Start()
    {
        Instance = this;
        this.CheckForInternetConnection();
    }

    public void CheckForInternetConnection()
    {
        System.Net.WebClient client = new System.Net.WebClient();
        client.OpenReadCompleted += new System.Net.OpenReadCompletedEventHandler(OnComplete);
        client.OpenReadAsync(new Uri(m_PingAddress));
        this.m_InternetAvailable = true;
        this.m_InternetAvailable = false;
    }

    /// <summary>
    /// Runs when the asynchronous read ends; any reported error, such as having no connection,
    /// marks the internet as unavailable.
    /// </summary>
    void OnComplete(object sender, OpenReadCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            this.m_InternetAvailable = true;
        }
        else
        {
            this.m_InternetAvailable = false;
        }
    }
}
