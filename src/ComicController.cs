/*
 * Runs a comic sequence. On enable it hides every comic image, starts the StartComics coroutine,
 * plays the music and writes texts[i] into each comic's child Text. changeLevel tears the sequence
 * down and loads Level1.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ComicController : MonoBehaviour
{
    private UIManager managerUI;
    
    private Animator m_Anim;
    
    public float m_TimeBetweenSlides;
    public AudioSource m_Music;
    public GameObject[] m_Comics;
    public GameObject[] m_ComicImages;
    
    public string[] texts;
    
    public void OnEnable()
    {
        if (!managerUI)
        {
            managerUI = Locator.Get<UIManager>();
        }

        for (int i = 0; i < m_ComicImages.Length; i++)
        {
            m_ComicImages[i].SetActive(false);
        }

        StartCoroutine(StartComics());
        m_Music.Play();
        m_Anim = GetComponent<Animator>();

        for (int i = 0; i < m_Comics.Length; i++)
        {
            // texts needs at least as many entries as m_Comics, or this line throws
            // IndexOutOfRangeException.
            m_Comics[i].GetComponentInChildren<Text>().text = texts[i];
        }
    }
    
    public void changeLevel()
    {
        gameObject.SetActive(false);

        for (int i = 0; i < m_ComicImages.Length; i++)
        {
            foreach (Transform child in m_ComicImages[i].transform)
            {
                child.gameObject.SetActive(false);
            }
        }
        // managerUI is only set in OnEnable, so the load is skipped if Locator returned nothing
        // there.
        if (managerUI)
        {
            managerUI.Loader.LoadAsync("Level1");
        }
    }
}
