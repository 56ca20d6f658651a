/*
 * Scales a background sprite so it spans the main orthographic camera's view, then centers it at
 * the origin.
 */
using UnityEngine;

public class FullScreenBG : MonoBehaviour
{
    void Awake() 
    {
        var sr = GetComponent<SpriteRenderer>();
        var worldHeight = Camera.main.orthographicSize * 2;
        var worldSize = new Vector2(Camera.main.aspect * worldHeight, worldHeight);
        var spriteSize = (Vector2)sr.sprite.bounds.size;

        var scale = (Vector2)transform.localScale;
        // Fits the longer screen side. In portrait, for example width 10 and height 20, the scale
        // is multiplied by 20 divided by the sprite height. Both axes use one factor, so the other
        // side may overflow.
        if (worldSize.x >= worldSize.y) 
        {
            scale *= worldSize.x / spriteSize.x;
        } 
        else 
        {
            scale *= worldSize.y / spriteSize.y;
        }

        transform.position = Vector2.zero; // optional
        transform.localScale = scale;
    }
}
