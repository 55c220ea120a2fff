/*
 * Shows a gun's price or "Owned" above it on screen and buys it on click. Ownership is kept in
 * PlayerPrefs under the object's name and gold under Currency. Start reads both, OnGUI draws the
 * label each GUI pass, and OnMouseDown deducts the cost and saves when the gold covers it.
 */
using UnityEngine;

public class BuyGun : MonoBehaviour
{
    public int gunCost;
    string gunName;
    public GUIStyle GunNameStyle;
    public GUIStyle GunBGStyle;
    public GameObject currentObject;
    public float offsetx;
    public float offsety;
    Vector3 offset;
    float xpos;
    float ypos;
    float zpos;
    bool isPurchased;
    string gunInfo;
    int goldAmount;

    public AudioClip GunClicked;
    public AudioClip CashRegister;
    public AudioClip FailSound;

    void Start()
    {
        currentObject = this.transform.gameObject;
        gunName = currentObject.name;
        // Any stored value above zero counts as owned; a missing key reads as zero, so a gun with
        // no saved entry starts unowned.
        isPurchased = PlayerPrefs.GetInt(gunName) > 0 ? true : false;
        goldAmount = PlayerPrefs.GetInt("Currency");

        GUI.depth = 2;

        // Font size scales with screen width, so a screen 900 pixels wide gives size 20.
        GunNameStyle.fontSize = Screen.width / 45;
        GunBGStyle.fontSize = GunNameStyle.fontSize;
    }

    void OnGUI()
    {
        offset.x = offsetx;
        offset.y = offsety;
        GUI.backgroundColor = new Color(0, 0, 0, 0);

        Vector3 guiPosition = Camera.main.WorldToScreenPoint(currentObject.transform.position + offset);

        // Two copies in the background style, 2 pixels left and right and 2 down, sit behind the
        // main label as a shadow; y is flipped because GUI rects count from the top.
        GUI.Label(new Rect(guiPosition.x + 2, Screen.height - guiPosition.y + 2, 1, 1), gunInfo, GunBGStyle);
        GUI.Label(new Rect(guiPosition.x - 2, Screen.height - guiPosition.y + 2, 1, 1), gunInfo, GunBGStyle);
        GUI.Label(new Rect(guiPosition.x, Screen.height - guiPosition.y, 1, 1), gunInfo, GunNameStyle);

        if (!isPurchased)
        {
            gunInfo = gunCost.ToString();
        }
        else
        {
            gunInfo = "Owned";
        }

        GUI.Label(new Rect(guiPosition.x, Screen.height - guiPosition.y, 10, 10), gunInfo, GunNameStyle);
    }

    void OnMouseDown()
    {
        this.GetComponent<AudioSource>().clip = GunClicked;
        this.GetComponent<AudioSource>().Play();

        if (!isPurchased)
        {
            // Gold is read again here, so a balance changed since Start is used.
            goldAmount = PlayerPrefs.GetInt("Currency");
            if (goldAmount >= gunCost)
            {
                PlayerPrefs.SetInt(gunName, 1);
                PlayerPrefs.SetInt("Currency", goldAmount - gunCost);
                PlayerPrefs.Save();
                isPurchased = true;
                this.GetComponent<AudioSource>().clip = CashRegister;
                this.GetComponent<AudioSource>().Play();
            }
            else
            {
                this.GetComponent<AudioSource>().clip = FailSound;
                this.GetComponent<AudioSource>().Play();
            }
        }
    }
}
