/*
 * Moves an arrow straight up at a constant speed once it is launched, then settles its first
 * trigger contact. It can stick into the wheel, stack onto an arrow of another color, or fail.
 * play() turns on the collider and sets the speed, and FixedUpdate applies that speed on every
 * physics step. OnTriggerEnter2D sets collided at once, so only the first contact counts. Failures
 * go through RotateAndFall, which reports the death to GameController and destroys the arrow when
 * its spin tween ends.
 */
using MoreMountains.NiceVibrations;
using DG.Tweening;
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float speed = 5;
    public float maxDeepness = 0.5f;
    Rigidbody2D rb;
    float currentSpeed;
    /// <summary>
    /// Set on an arrow once another arrow has stacked onto it. An arrow that hits a fixed arrow
    /// fails even when the colors differ.
    /// </summary>
    bool isFixed;
    bool collided;
    private Color color = Color.green;
    public Sprite redSprite;
    public Sprite greenOpenSprite;
    public float redArrowHitboxWidth = 1.5f;
    public GameObject feedbackCircle;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        isFixed = false;
        // The collider stays off until play(), so an arrow that has not been launched cannot
        // trigger contacts.
        GetComponent<CapsuleCollider2D>().enabled = false;
    }

    void FixedUpdate() 
    {
        // Velocity is reassigned on every step, so setting currentSpeed to zero on contact stops
        // the arrow.
        rb.velocity = new Vector2(0, currentSpeed);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (collided)
        {
            return;
        }

        currentSpeed = 0;
        collided = true;
        if (col.name == "anchor")
        {
            RotateAndFall();
            return;
        }

        if (col.name == "Wheel") 
        {
            SoundMananger.instance.Play("WheelHit");
            GameController.instance.onWhellHit(false);
            // Snaps the arrow to the wheel center x reported by GameController and the fixed
            // height maxDeepness. It is then parented to the wheel so it turns with it.
            transform.position = new Vector3(GameController.instance.getCurrentCenterX(), maxDeepness, 0);
            transform.parent = col.gameObject.transform;
            MMVibrationManager.Haptic(HapticTypes.LightImpact); 
            // A red arrow that reaches the wheel directly still fails after it sticks.
            if (color == Color.red) 
            {
                 RotateAndFall();
            }   

            return;
        }

        Arrow hitArrow = col.GetComponent<Arrow>();


        if (hitArrow == null)
        {
            return;
        }

        // Hitting an arrow of the same color, or one already covered, is a failure.
        if (hitArrow.color == color || hitArrow.isFixed) 
        {
            RotateAndFall();
            return;
        }

        Debug.Log("Different");
        SoundMananger.instance.Play("ArrowStack");
        GameController.instance.onWhellHit(true);

        // On the last arrow the speed is restored instead of stacking. Because collided stays true
        // and the collider is turned off below, the arrow keeps flying without reacting again.
        if (GameController.instance.islastArrow())
        {
            currentSpeed = speed;
        }
        else
        {
            // The hit arrow shows its open sprite and first child. This arrow sits 0.5 units below
            // it with the same rotation, as its child. Marking the hit arrow collided stops it
            // from reacting to later contacts.
            col.GetComponent<SpriteRenderer>().sprite = greenOpenSprite;
            col.transform.GetChild(0).gameObject.SetActive(true);
            transform.position = col.gameObject.transform.position - Vector3.up * 0.5f;
            transform.rotation = col.gameObject.transform.rotation;
            transform.parent = col.gameObject.transform;
            col.GetComponent<Arrow>().isFixed = true;
            col.GetComponent<Arrow>().collided = true;
        }

        GetComponent<CapsuleCollider2D>().enabled = false;
        GameController.instance.onCheckLevelClear();
        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }

    private void RotateAndFall()
    {
        // The feedback circle grows to scale 3 over 0.3 s and is then destroyed.
        GameObject circle = Instantiate(feedbackCircle, transform.position, new Quaternion());
        circle.transform.DOScale(new Vector3(3, 3, 3), 0.3f).OnComplete(()=> 
        {
            Destroy(circle);
        });
        SoundMananger.instance.Play("ArrowWrong");
        GameController.instance.onDead();
        // Slides to (-4, -10) while spinning one full turn over 1 s. The arrow is destroyed when
        // the spin ends.
        transform.DOMove(new Vector3(-4, -10, 0), 1, false);
        MMVibrationManager.Haptic(HapticTypes.Failure);
        transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).OnComplete(()=> 
        {
            Destroy(this.gameObject);
        });
    }

    internal void play()
    {
        SoundMananger.instance.Play("Woosh");
        GetComponent<CapsuleCollider2D>().enabled = true;
        currentSpeed = speed;
    }

    /// <summary>
    /// Only red changes the sprite and widens the hitbox. Any other color keeps the default sprite
    /// and collider.
    /// </summary>
    public void setColor(Color c) 
    {
        color = c;
        if (c == Color.red) 
        {
            GetComponent<SpriteRenderer>().sprite = redSprite;
            GetComponent<CapsuleCollider2D>().size = new Vector2(redArrowHitboxWidth, GetComponent<CapsuleCollider2D>().size.y);
        }
        

    }
}
