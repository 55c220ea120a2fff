/*
 * Wires a tank to scene objects when FindAllVehicles sends it SetTankReferences. GetVelocity on
 * this object gets the Rigidbody of the object named FPS Player. The TankStateController and
 * TankAIController on the second child get that player and the CubePickupManager.
 */
using UnityEngine;

public class GetTankReferences : MonoBehaviour
{
    [SerializeField]
    private GetVelocity _gv;
    [SerializeField]
    private TankStateController _tsc;
    [SerializeField]
    private TankAIController _taic;
	
    public void SetTankReferences()
    {
        _gv = GetComponent<GetVelocity>();
        _tsc = transform.GetChild(1).gameObject.GetComponent<TankStateController>();
        _taic = transform.GetChild(1).gameObject.GetComponent<TankAIController>();

        Debug.Log("Setting Tank References");

        GameObject[] player = GameObject.FindGameObjectsWithTag("Player");

        // Only logs each Player-tagged object's name and index; the player used below is found by
        // name instead.
        for (int i = 0; i < player.Length; i++)
            Debug.LogFormat("name: {0}, index: {1}", player[i].name, i);
        
        GameObject fpsPlayer = GameObject.Find("FPS Player");
        // GameObject.Find returns null when no active object has that name, and this line then
        // throws.
        Rigidbody playerBody = fpsPlayer.GetComponent<Rigidbody>();
		
        if (null != _gv)
        {
            _gv.player = playerBody;
        }

        else Debug.Log("GetVelocity component not found");

        if (null != _tsc)
        {
            _tsc.player = fpsPlayer;
        }

        else Debug.Log("TankStateController component not found");

        if (null != _taic)
        {
            _taic.CubeManager = GameObject.Find("CubePickupManager").GetComponent<CubePickupManager>();
        }

        else Debug.Log("Tank AI Controller component not found");
    }
}
