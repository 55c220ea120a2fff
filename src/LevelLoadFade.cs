/*
 * A full-screen fade, made from levelLoadFadeObj by FPSPlayer. FadeAndLoadLevel(color, seconds,
 * fadeIn) fades the overlay from color to clear when fadeIn is true (a level starting) and then
 * removes it; otherwise it fades from clear to color and then loads the current level again
 * through the loading screen (a restart or the player's death). The overlay is the Image on this
 * object or below it. The fade runs on unscaled time, so it also finishes while the game is
 * paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelLoadFade : MonoBehaviour
{
    private Image overlay;

    public void FadeAndLoadLevel(Color color, float seconds, bool fadeIn)
    {
        overlay = GetComponentInChildren<Image>(true);
        StartCoroutine(Fade(color, seconds, fadeIn));
    }

    IEnumerator Fade(Color color, float seconds, bool fadeIn)
    {
        float time = 0f;
        while (true)
        {
            float done = seconds > 0f ? Mathf.Clamp01(time / seconds) : 1f;
            SetAlpha(color, fadeIn ? 1f - done : done);
            if (done >= 1f)
            {
                break;
            }
            yield return null;
            time += Time.unscaledDeltaTime;
        }

        if (fadeIn)
        {
            Destroy(gameObject);
        }
        else
        {
            UIManager.LoadScene(SceneManagement.Name);
        }
    }

    void SetAlpha(Color color, float alpha)
    {
        if (!overlay)
        {
            return;
        }
        color.a = alpha;
        overlay.color = color;
    }
}
