using UnityEngine;

public class PlayAudio : MonoBehaviour
{
    //Audio - this is for alert pop up or opening chest
    public PlayAudio()
    {

    }

    public void OnEnable()
    {
        GetComponent<AudioSource>().Play();
    }
}
