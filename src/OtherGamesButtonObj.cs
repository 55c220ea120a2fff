/*
 * A serializable record that pairs a game's name, link and sprite for editing in the Inspector.
 */
using UnityEngine;

//Holds all the otherGame links and images
[System.Serializable]
public class OtherGamesButtonObj
{
    public string GameName;
    public string GameLink;
    public Sprite GameImage;

}
