/*
 * Plays a short UI animation: a red arrow slides to a fit spot, a green arrow opens, the text
 * shakes and the panel fades in, then everything is hidden. play() first restores the position and
 * sprite saved in Start so the animation can replay. It then schedules timed DOTween steps: the
 * red arrow moves at 0.5 s, the green sprite opens at 0.7 s, and the panel fades out from 1.3 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PrecisionShotsAnimation : MonoBehaviour
{
    public Image greenArrow;
    public Image redArrow;
    public Sprite openSprite;
    public Transform fitSpot;
    public Text text;

    private Vector3 defaultPos;
    private Sprite defaultSprite;
    void Start()
    {
        defaultPos = redArrow.transform.position;
        defaultSprite = greenArrow.sprite;
    }

    public void play() 
    {
        // Skips the reset when no default sprite was captured, for example before Start has run.
        if (defaultSprite != null)
        {
            redArrow.transform.position = defaultPos;
            greenArrow.sprite = defaultSprite;
        }

        SoundMananger.instance.Play("PrecisionShot");
        redArrow.gameObject.SetActive(true);
        greenArrow.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
        text.transform.DOShakeScale(0.5f, 1,10, 90, true);

        DOVirtual.DelayedCall(0.7f, () =>
        {
            greenArrow.sprite = openSprite;
            SoundMananger.instance.Play("ArrowStack");
        });

        redArrow.transform.DOMoveX(fitSpot.transform.position.x, 0.3f, false).SetDelay(0.5f).OnStart(()=> 
        {
            SoundMananger.instance.Play("Woosh");
        });

        // A near-instant fade to 0, then activating the object and fading to 0.8 over 0.2 s, gives
        // a fade-in from transparent.
        GetComponent<Image>().DOFade(0, 0.01f).OnComplete(()=> 
        {
            gameObject.SetActive(true);
            GetComponent<Image>().DOFade(0.8f, 0.2f);
            });

        // The arrows and text are hidden when the fade-out starts at 1.3 s. The panel itself is
        // deactivated when the fade finishes 0.3 s later.
        GetComponent<Image>().DOFade(0, 0.3f).SetDelay(1.3f).OnComplete(()=> 
        {
            gameObject.SetActive(false);

        }).OnStart(()=> 
        {
            redArrow.gameObject.SetActive(false);
            greenArrow.gameObject.SetActive(false);
            text.gameObject.SetActive(false);
        });


    }
}
