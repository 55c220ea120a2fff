/*
 * The comic slideshow: each comic image is shown, then its panels (the image's children) one by
 * one, a slide every m_TimeBetweenSlides seconds; after the last slide the first level loads.
 */
using System.Collections;
using UnityEngine;

public partial class ComicController
{
    IEnumerator StartComics()
    {
        for (int i = 0; i < m_ComicImages.Length; i++)
        {
            Transform image = m_ComicImages[i].transform;
            for (int j = 0; j < image.childCount; j++)
            {
                image.GetChild(j).gameObject.SetActive(false);
            }

            m_ComicImages[i].SetActive(true);
            yield return new WaitForSeconds(m_TimeBetweenSlides);

            for (int j = 0; j < image.childCount; j++)
            {
                image.GetChild(j).gameObject.SetActive(true);
                yield return new WaitForSeconds(m_TimeBetweenSlides);
            }
        }

        changeLevel();
    }
}
