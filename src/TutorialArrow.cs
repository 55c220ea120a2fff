using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
    public Transform[] ObjectsToPointAt;
    int CurObj;
    // Update is called once per frame
    void Update()
    {
        //Checks if the object was destroyed, then selects the new object.
        if (!ObjectsToPointAt[CurObj])
        {
            CurObj++;
            //If last object was destroyed, set self to inactive.
            if (CurObj >= ObjectsToPointAt.Length)
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            transform.LookAt(ObjectsToPointAt[CurObj]);
        }
    }
}
