/*
 * The "LoadingObject" of the legacy on-screen menu: GuiTemp sends it LoadNextLevel with the build
 * index of the next level when the "UnityPro" loader is on, and it loads that scene in the
 * background.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    void LoadNextLevel(int sceneBuildIndex)
    {
        SceneManagement.LoadAsync(sceneBuildIndex);
    }
}
