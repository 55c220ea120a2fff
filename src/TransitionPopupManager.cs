/*
 * Shows a transition popup when the saved game reads as complete and the TransitionFinished
 * preference is not 1. If so, Start hides the listed objects and shows the first canvas and the
 * music object. ClosePopUp later logs an analytics event and restores the listed objects while
 * hiding both canvases and the music object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TransitionPopupManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] objectsToDisable;
    [SerializeField]
    private GameObject firstTransitionCanvas;
    [SerializeField]
    private GameObject mainTransitionCanvas;
    [SerializeField]
    private GameObject musicPlayerThingy;

    private void Start()
    {
        GetData();
    }

    public void GetData()
    {
        Debug.Log(TransitionSaveSystem.instance.GetGame());
        // bool.Parse needs the saved string to read true or false, in any case, or it throws.
        if (bool.Parse(TransitionSaveSystem.instance.GetGame()) && PlayerPrefs.GetInt("TransitionFinished") != 1)
        {
            Debug.Log("JUEGO TERMINADO");
            DisableObjects();
            firstTransitionCanvas.SetActive(true);
            musicPlayerThingy.SetActive(true);
        }
        else
        {
            Debug.Log("JUEGO NO TERMINADO");
        }
    }

    public void DisableObjects()
    {
        for (int i = 0; i < objectsToDisable.Length; i++)
        {
            objectsToDisable[i].SetActive(false);
        }
    }

    public void ClosePopUp()
    {
        Analytics.CustomEvent("Transition_PopUp_Closed", new Dictionary<string, object>());
        EnableObjects();
    }

    public void EnableObjects()
    {
        for (int i = 0; i < objectsToDisable.Length; i++)
        {
            objectsToDisable[i].SetActive(true);
        }

        firstTransitionCanvas.SetActive(false);
        mainTransitionCanvas.SetActive(false);
        musicPlayerThingy.SetActive(false);
    }

}
