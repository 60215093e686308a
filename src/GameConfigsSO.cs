/*
 * Holds App42 credential strings and the game name; the example sets only GameName.
 */
using UnityEngine;

public class GameConfigsSO : ScriptableObject
{
    public string App42APIKey;
    public string App42APISecret;
    public string GameName;
}
