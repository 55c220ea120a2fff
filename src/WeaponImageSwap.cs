/*
 * Shows the colour or grey sprite at m_Index on its Image, depending on m_WeaponUnlocked, whenever
 * SetWeapon is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponImageSwap : MonoBehaviour
{
    public int m_Index;
    public bool m_WeaponUnlocked;

    public Sprite[] m_Grey;
    public Sprite[] m_Colour;

    /// <summary>
    /// Both arrays need an entry at m_Index. The caller sets the index and flag before calling
    /// this.
    /// </summary>
    public void SetWeapon()
    {
        if(m_WeaponUnlocked)
        {
            GetComponent<Image>().sprite = m_Colour[m_Index];
        }
        else
        {
            GetComponent<Image>().sprite = m_Grey[m_Index];
        }
    }
}
