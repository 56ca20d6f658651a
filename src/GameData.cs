/*
 * Serializable record of a game's name and version string, which defaults to 1.0.0.
 */
using UnityEngine;

[System.Serializable]
public class GameData 
{
    public string gameName;
    public string version = "1.0.0";

}
