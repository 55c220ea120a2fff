using UnityEngine;
using UnityEngine.UI;


public class BloodController : MonoBehaviour
{
    //How fast the alpha of the screen overlay fades.
    public float FadeRate;

    Image image;
    //Minimum for alpha of the images
    float targetAlpha;
    void Awake()
    {
        image = this.GetComponent<Image>();

        targetAlpha = image.color.a;
    }

    // Update is called once per frame
    void Update()
    {
        //Reduce the blood.
        Color c = image.color;
        float diff = Mathf.Abs(c.a - targetAlpha);

        if (diff > 0.0001f)
        {
            c.a = Mathf.Lerp(c.a, targetAlpha, FadeRate * Time.deltaTime);
            image.color = c;
            Debug.Log(c);
            if (c.a <= 0.02f)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    public void FadeOut()
    {
        targetAlpha = 0.0f;
    }

    public void ResetFade()
    {
        image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    void OnEnable()
    {
        FadeOut();
    }

    void OnDisable()
    {
        image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }    
}
