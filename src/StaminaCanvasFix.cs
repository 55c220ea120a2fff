/*
 * Holds an Inspector-assigned CanvasRenderer reference. Its Start and Update are empty, so it adds
 * no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaCanvasFix : MonoBehaviour
{
    public CanvasRenderer m_CanvasRender;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
    }
}
