/*
 * Registers itself as the static instance and, in Awake, treats each direct child except one named
 * WayPoints as a vehicle. It sends each vehicle SetTankReferences, InitializeObjects and
 * SetupHelicopter in that order; DontRequireReceiver lets a child lack any of these methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindAllVehicles : MonoBehaviour {

    public static FindAllVehicles instance;
    public List<GameObject> vehicles;

	void Awake ()
    {
        instance = this;
        vehicles = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.name != "WayPoints")
            {
                vehicles.Add(child.gameObject);
                // A vehicle finds the level's player, cube manager and flight points at run time.
                child.SendMessage("SetTankReferences", SendMessageOptions.DontRequireReceiver);
                child.SendMessage("InitializeObjects", SendMessageOptions.DontRequireReceiver);
                child.SendMessage("SetupHelicopter", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
