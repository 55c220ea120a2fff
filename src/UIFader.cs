/*
 * Provides one persistent screen fader: the first instance survives scene loads and registers with
 * Locator, and later copies destroy themselves. FadeIn enables the raycaster to block input, moves
 * the image from clear to fadeInColor and then runs its callback. FadeOut starts at fadeOutColor,
 * moves to clear, disables the raycaster and runs its callback. Fade chains the two, and each
 * direction ignores new requests while its own coroutine runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIFader : MonoBehaviour
{
    private static UIFader instance;

    [SerializeField]
    private float speed;
    [SerializeField]
    private Color fadeInColor;
    [SerializeField]
    private Color fadeOutColor;
    [SerializeField]
    private Image image;
    [ReadOnly]
    [SerializeField]
    private GraphicRaycaster graphicRaycaster;

    private UnityAction fadeInAction;
    private UnityAction fadeOutAction;
    private Coroutine fadeInCoroutine;
    private Coroutine fadeOutCoroutine;

    private void Awake()
    {
        if (instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;

            graphicRaycaster = GetComponent<GraphicRaycaster>();
            DontDestroyOnLoad(this.gameObject);

            graphicRaycaster.enabled = false;
            Locator.Add<UIFader>(this,true);
        }
    }

    public void Fade(UnityAction action)
    {
        // Here the action runs after the fade-out ends; the two-argument overload runs its first
        // action while the screen is covered.
        FadeIn(() =>
        {
            FadeOut(action);
        });
    }

    public void Fade(UnityAction fadeInAction, UnityAction fadeOutAction)
    {
        UnityAction repeatAction = () =>
        {
            fadeInAction();
            FadeOut(fadeOutAction);
        };

        FadeIn(repeatAction);
    }

    public void FadeIn(UnityAction action)
    {
        if (fadeInCoroutine != null)
        {
            // A request made during a running fade-in is dropped along with its callback.
            return;
        }
        graphicRaycaster.enabled = true;
        fadeInAction = action;
        fadeInCoroutine = StartCoroutine(IE_FadeIn());
    }

    public void FadeOut(UnityAction action)
    {
        if (fadeOutCoroutine != null)
        {
            return;
        }
        fadeOutAction = action;
        fadeOutCoroutine = StartCoroutine(IE_FadeOut());
    }

    private IEnumerator IE_FadeIn()
    {
        image.color = Color.clear;
        // The loop ends because MoveTowards lands exactly on the target; speed must be above zero
        // or it never exits.
        while (image.color != fadeInColor)
        {
            FadeColor(fadeInColor);
            yield return null;
        }

        // Cleared before the callback so the callback can start another fade-in.
        fadeInCoroutine = null;
        if (fadeInAction != null)
        {
            fadeInAction();
        }
    }

    private IEnumerator IE_FadeOut()
    {
        image.color = fadeOutColor;
        while (image.color != Color.clear)
        {
            FadeColor(Color.clear);
            yield return null;
        }

        graphicRaycaster.enabled = false;
        fadeOutCoroutine = null;

        if (fadeOutAction != null)
        {
            fadeOutAction();
        }
    }

    private void FadeColor(Color target)
    {
        float r = image.color.r;
        float g = image.color.g;
        float b = image.color.b;
        float a = image.color.a;

        // Each channel moves by the same step. With speed 2 at 60 frames per second, alpha goes
        // from 0 to 1 in about 30 frames, half a second; Time.deltaTime is scaled, so a time scale
        // of 0 stalls the fade.
        r = Mathf.MoveTowards(r, target.r, Time.deltaTime * speed);
        g = Mathf.MoveTowards(g, target.g, Time.deltaTime * speed);
        b = Mathf.MoveTowards(b, target.b, Time.deltaTime * speed);
        a = Mathf.MoveTowards(a, target.a, Time.deltaTime * speed);

        image.color = new Color(r, g, b, a);
    }
}
