/*
 * Sets one star icon to gold or grey each time its object is enabled, by comparing the star's
 * index with the current difficulty highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarHandleScript : MonoBehaviour
{
    public int m_StarIndex;
    public Sprite m_GreyStar;
    public Sprite m_GoldStar;
    private Image m_ThisStar;

	// Use this for initialization
	void Awake ()
    {
        // Awake runs before OnEnable, so the Image is cached before the first sprite choice.
        m_ThisStar = GetComponent<Image>();
	}

    void OnEnable()
    {
        // determine the if the star is gold or grey
        if (DynamicDifficultyManager.Instance.GetDifficultyHighlight() >= m_StarIndex)
        {
            m_ThisStar.sprite = m_GoldStar;
        }
        else
        {
            m_ThisStar.sprite = m_GreyStar;
        }

    }
}
