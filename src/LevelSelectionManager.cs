/*
 * Sets the level select title. When PlayerPrefs ComesFromMenu is 1, it waits timeToWaitForZoom
 * seconds, then selects the level stored under LevelToZoom through the matching LevelSelected
 * entry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
    [SerializeField] private LevelSelected[] levelSelectedList;

    private float timeToWaitForZoom;
    private int levelToZoom;

    private void Start()
    {
        GameObject.Find("LevelSelectCanvas/LSPanel/LSTitle/LSTitleTxt").GetComponent<Text>().text = "关卡选择";
        if (PlayerPrefs.GetInt("ComesFromMenu") == 1)
        {
            timeToWaitForZoom = 0.1f;
            levelToZoom = PlayerPrefs.GetInt("LevelToZoom");
            StartCoroutine("ZoomInToLevel");
        }
    }

    private IEnumerator ZoomInToLevel()
    {
        yield return new WaitForSeconds(timeToWaitForZoom);

        // Only 1 to 6 are accepted, so any other stored value selects nothing, including the 0
        // that GetInt returns for a missing key.
        if (levelToZoom > 0 && levelToZoom < 7)
        {
            levelSelectedList[levelToZoom - 1].SetLevelSelected(levelToZoom);
        }
    }

    public void OnEnable()
    {
        Locator.Get<LaunchController>().GetABI(LInfo.SPater.OPEN_ABI_LEVELS);
    }
}
