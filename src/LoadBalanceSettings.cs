/*
 * Downloads the balance JSON from BalanceCentral's URL; an empty response falls back to saved or
 * bundled settings, and any other response is saved and applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadBalanceSettings : MonoBehaviour {

    // Use this for initialization
    IEnumerator Start ()
    {

        WWW balanceWWW = new WWW(BalanceCentral.instance.DynamicBalanceURL);

        yield return balanceWWW;

        if (balanceWWW.text.CompareTo(string.Empty) == 0)
        {

            BalanceCentral.instance.UseCurrentSettings();
        }
        else
        {
            BalanceCentral.instance.UseNewSettings(balanceWWW.text);
        }

    }
	

}
