/*
 * Fades every listed text and image from full opacity to zero alpha at FadeSpeed per second,
 * keeping their colours, and then deactivates the object. FadeOut sets the public flag and starts
 * the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextOrImageFader : MonoBehaviour
{
    public float FadeSpeed;
    public Text[] m_Texts;
    public Image[] m_Images;

    [HideInInspector]
    public bool bFadingOut = false;

    public void FadeOut()
    {
        bFadingOut = true;
        StartCoroutine(FadeOutCoroutine());
    }

    IEnumerator FadeOutCoroutine()
    {
        // The fade always starts at alpha 1, whatever the current alpha is.
        float Alpha = 1;

        while (Alpha > 0)
        {
            // A FadeSpeed of 2 fades out in about half a second. Mathf.Max keeps alpha at 0
            // instead of going negative, and a FadeSpeed of 0 never finishes.
            Alpha = Mathf.Max(0, Alpha - Time.deltaTime * FadeSpeed);

            for (int i = 0; i < m_Images.Length; i++)
            {
                m_Images[i].color = new Color(m_Images[i].color.r, m_Images[i].color.g, m_Images[i].color.b, Alpha);
            }

            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].color = new Color(m_Texts[i].color.r, m_Texts[i].color.g, m_Texts[i].color.b, Alpha);
            }

            // Breaking only after the writes makes the final frame apply alpha 0 before the object
            // is disabled.
            if (Alpha <= 0) break;

            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }
}
