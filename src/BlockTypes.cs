/*
 * Singleton holding inspector-configured block types, each a named prefab with a ratio, plus a
 * second block list and a set of prefix strings.
 */
using UnityEngine;

[System.Serializable]
public class BlockType
{
    public string name;
    public GameObject prefab;
    public float ratio = .1f;
}

public class BlockTypes : MonoBehaviour
{


    public BlockType[] blocks;
    public BlockType[] noBricks;

    public string[] prefixes;

    public static BlockTypes instance;

    void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(gameObject);
        }
    }

}
