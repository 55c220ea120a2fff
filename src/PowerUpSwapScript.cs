/*
 * Shows a power-up icon in colour when the player holds that power-up and in grey otherwise,
 * refreshed each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpSwapScript : MonoBehaviour {


    public PowerUp.Type m_Type;
    public Sprite m_Colour;
    public Sprite m_Grey;

    public PowerUpSwapScript()
    {

    }

    private void OnEnable()
    {
        // Reads the static PowerUp fields as they stand, without calling PowerUp.Load. Only a
        // value of exactly 1 counts as held, and Type.none matches no case, so the sprite is left
        // unchanged.
        switch (m_Type)
        {
            case PowerUp.Type.armor:
                if (PowerUp.armor != 1)
                {
                    GetComponent<Image>().sprite = m_Grey;
                }
                else
                {
                    GetComponent<Image>().sprite = m_Colour;
                }
                break;
            case PowerUp.Type.bullet:
                if (PowerUp.bullet != 1)
                {
                    GetComponent<Image>().sprite = m_Grey;
                }
                else
                {
                    GetComponent<Image>().sprite = m_Colour;
                }
                break;
            case PowerUp.Type.bulletRIP:
                if (PowerUp.bulletRIP != 1)
                {
                    GetComponent<Image>().sprite = m_Grey;
                }
                else
                {
                    GetComponent<Image>().sprite = m_Colour;
                }
                break;
            case PowerUp.Type.speed:
                if (PowerUp.speed != 1)
                {
                    GetComponent<Image>().sprite = m_Grey;
                }
                else
                {
                    GetComponent<Image>().sprite = m_Colour;
                }
                break;
        }
    }
}
