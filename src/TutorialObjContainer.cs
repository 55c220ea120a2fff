using UnityEngine;


//For toggling UI elements and objects instead of using their default enable mechanism.
[System.Serializable]
public class TutorialObjContainer
{
    public GameObject Obj;
    public bool bEnable;

    //Use this instead of UnityEngine.SetActive since this can toggle stuff that wasn't abled before like the Joystick.
    public void Toggle()
    {
        Obj.SetActive(bEnable);
    }
}
