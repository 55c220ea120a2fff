/*
 * Turns on-screen touch buttons into polled input queries, each UIButton exposing an m_Status
 * flag. Fire, run, crouch, pick-up and swap return that flag as a held state, while reload, zoom,
 * jump and pause clear it when read, so one tap yields a single true. Direction flags are plain
 * public fields, and look deltas come from the touch area's m_DistanceMoved.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInputManager : MonoBehaviour
{
    static UIInputManager instance;
    public static UIInputManager Instance
    {
        get
        {
            return instance;
        }
    }
    public UIButton m_RightSwapButton;
    public UIButton m_LeftSwapButton;
    public UIButton m_FireButton;
    public UIButton m_ReloadButton;
    public UIButton m_ZoomButton;
    public UIButton m_JumpButton;
    public UIButton m_RunButton;
    public UIButton m_CrouchButton;
    public UIButton m_PauseButton;
    public UIButton m_PickUpButton;
    public UIMovementTouch m_MoveCamera;
	/// <summary>
	/// This class never writes these flags; GetLeft, GetRight, GetForward and GetBack only return
	/// them.
	/// </summary>
	public bool getLeft;
	public bool getRight;
	public bool getForward;
	public bool getBack;
	void Awake()
	{
		// A second instance neither replaces the stored one nor relabels its own tap text.
		if(!instance)
		{
			instance = this;
            transform.Find("gameplay_tap_text").GetComponent<Text>().text = "拾取";
        }
	}
	public bool GetRightSwap()
	{
    	return m_RightSwapButton.m_Status;
	}
	public bool GetleftSwap()
	{
    	return m_LeftSwapButton.m_Status;
	}
	// Get Fire Status
	public bool GetFire()
	{
    	return m_FireButton.m_Status;
	}
	// Get Reload Status
	public bool GetReload()
	{
    	// Consume-on-read: a press returns true once, then false until the button sets m_Status
    	// again.
    	bool result = false;

    	if(m_ReloadButton.m_Status)
    	{
        	m_ReloadButton.m_Status = false;
        	result = true;
    	}

    	return result;
	}
	// Get Zoom Status
	public bool GetZoom()
	{
    	bool result = false;

    	if(m_ZoomButton.m_Status)
    	{
        	m_ZoomButton.m_Status = false;
        	result = true;
    	}

    	return result;
	}
	// Get Jump Status
	public bool GetJump()
	{
    	bool result = false;

    	if(m_JumpButton.m_Status)
    	{
        	m_JumpButton.m_Status = false;
        	result = true;
    	}

    	return result;
	}
	// Get Run Status
	public bool GetRun()
	{
    	return m_RunButton.m_Status;
	}
	// Get Crouch Status
	public bool GetCrouch()
	{
    	return m_CrouchButton.m_Status;
	}
	// get Pause Status
	public bool GetPause()
	{
    	bool result = false;

    	if(m_PauseButton.m_Status)
    	{
        	m_PauseButton.m_Status = false;
        	result = true;
    	}

    	return result;
	}

	public bool GetPickUp()
	{
    	return m_PickUpButton.m_Status;
	}

	// Get Fast Walk Status
	public bool GetFastWalk()
	{
    	// Fast walking is reported as on regardless of any button.
    	return true;
	}

	public bool GetLeft()
	{
		if(getLeft)
		{
			return true;
		}
		return false;
	}
	public bool GetRight()
	{
		if(getRight)
		{
			return true;
		}
		return false;
	}
	public bool GetForward()
	{
		if(getForward)
		{
			return true;
		}
		return false;
	}
	public bool GetBack()
	{
		if(getBack)
		{
			return true;
		}
		return false;
	}
 	public float GetLookX()
	{
	    // Look input is the distance the touch moved as tracked by UIMovementTouch, not a button
	    // state.
	    return m_MoveCamera.m_DistanceMoved.x;
	}
 	public float GetLookY()
	{
    	return m_MoveCamera.m_DistanceMoved.y;
	}
}
