/*
 * The help message a level shows when it starts. It stays up for showTime seconds and then hides
 * itself; UIManager also hides it when the gameplay screen comes up.
 */
using UnityEngine;

public class HelpText : MonoBehaviour
{
    [SerializeField]
    private float showTime = 5f;

    private float shownFor;

    void OnEnable()
    {
        shownFor = 0f;
    }

    void Update()
    {
        shownFor += Time.unscaledDeltaTime;
        if (shownFor >= showTime)
        {
            gameObject.SetActive(false);
        }
    }
}
