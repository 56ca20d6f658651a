/*
 * Singleton holding an inspector-set array of GameData; any later instance destroys its own
 * GameObject.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour
{
    public GameData[] data;

    void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(gameObject);
        }
    }

    public static GameDataManager instance;
}
