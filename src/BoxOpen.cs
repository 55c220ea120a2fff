/*
 * Sets the given animator's GiftOpen flag to true, logging this object's name.
 */
using UnityEngine;

public class BoxOpen : MonoBehaviour 
{

    public BoxOpen()
    {

    }

	public void OnMouseDown(Animator anim) 
    {
        Debug.LogFormat("Openning gift, trigger obj {0}", gameObject.name);
        anim.SetBool("GiftOpen", true);
    }
	
}
