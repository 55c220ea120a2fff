/*
 * Passes ButtonLocation to SceneManagement.Load when this object is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonClick : MonoBehaviour
{
    public string ButtonLocation;

    void OnMouseDown()
    {
        SceneManagement.Load(ButtonLocation);
    }
}
