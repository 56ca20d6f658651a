/*
 * Runs the arrow-throwing loop. Each level spawns a wheel and a stack of arrows; clicks throw them
 * one at a time, and throwing the whole stack shatters the wheel and advances the level. Five
 * levels make a world, and the fifth is a boss wheel. The level index selects rows of the
 * greenArrows, redArrows and maxAnchors tables. Green arrows are thrown first; once they are
 * spent, a precision mode spins the wheel steadily while the red ones are thrown. Score,
 * highscore, boss progress and tutorial state persist through PlayerPrefs.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    private GameObject currentWheel;
    public GameObject wheelPrefab;
    private Sprite baseWheelSprite;
    public GameObject greenArrowPrefab;
    private GameObject currentArrow;

    /// <summary>
    /// Index into arrowsList of the next arrow to throw. It counts down from the top of the stack,
    /// and a value below zero means the level is cleared.
    /// </summary>
    private int currentArrowIdx;

    /// <summary>
    /// Per-level tables indexed by currentLevel, which runs from 0 to 4 with 4 being the boss. They
    /// give the green arrows thrown first, the red arrows thrown in precision mode, and the most
    /// arrows already stuck in a fresh wheel. For example, level 2 gives 8 green, 4 red and up to 1
    /// stuck arrow.
    /// </summary>
    private int[] greenArrows = { 6, 7, 8, 9, 8 };
    private int[] redArrows = { 2, 3, 4, 5, 8 };
    private int[] maxAnchors = { 0, 0, 1, 2, 2 };

    private List<GameObject> arrowsList = new List<GameObject>();

    private int currentLevel;
    private int currentWorld;
    public GameObject levelUI;
    public Text currentWorldUI;
    public Text scoreText;
    public Text highscoreText;

    public int currentBossIdx;

    private bool isTutorial = true;
    private int c = 100;

    public static GameController instance;

    public List<Sprite> bossesSprites;
    public List<string> bossNames;
    public GameObject flashBlink;
    public PrecisionShotsAnimation precisionShotAnim;
    public BossIntroAnim bossIntroAnim;
    public BossDefeatedAnim bossDefeatedAnim;
    public GameObject tutorial;
    public bool autoWin;
    public bool autoBoss;
    public bool deleteSaveData;
    private bool firstTimePlay;

    void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (deleteSaveData) PlayerPrefs.DeleteAll();

        Application.targetFrameRate = 60;

        currentBossIdx = PlayerPrefs.GetInt("BossIdx", 0);
        highscore = PlayerPrefs.GetInt("Highscore", 0);
        worldRecord = PlayerPrefs.GetInt("WorldRecord", 0);
        // The value is read before the flag is written, so it is true only on the run where the
        // key did not yet exist.
        firstTimePlay = PlayerPrefs.GetInt("FirstTimeplay", 0) == 0;
        PlayerPrefs.SetInt("FirstTimeplay", 1);
        PlayerPrefs.Save();
        canPlayHighscoreSound = true;
        // Stays true until NeedTutorial is stored, which happens once non-boss level index 2 is
        // reached.
        needToShowTutorial = PlayerPrefs.GetInt("NeedTutorial", 0) == 0;

        currentScore = 0;
        currentLevel = 0;
        currentArrowIdx = 0;
        numArrow = 0;

        oldWheels = new List<GameObject>();
        createWheel();

        // The default sprite is kept so that non-boss wheels can revert after a boss wheel swapped
        // it.
        baseWheelSprite = currentWheel.GetComponentInChildren<SpriteRenderer>().sprite;

        createArrows();

        // Debug shortcut: marks level 3 as cleared, so onCheckLevelClear moves currentLevel to 4,
        // the boss.
        if (autoBoss)
        {
            currentLevel = 3;
            currentArrowIdx = -1;
            onCheckLevelClear();
        }
    }

    bool isDead;
    /// <summary>
    /// Bounces the wheel, raises the score and the saved highscore, then lets CheckPrecisionMode
    /// decide whether the green arrows are spent.
    /// </summary>
    internal void onWhellHit(bool stack = false)
    {
        // The first hit while the tutorial is visible resumes the paused routine. In precision
        // mode it also starts the spin that CheckPrecisionMode holds back while the tutorial is
        // needed.
        if (tutorial.activeInHierarchy)
        {
            tutorial.SetActive(false);
            isTutorial = false;
            currentAnim.Play();

            if (isInprecisionMode)
                currentWheel.transform.DORotate(new Vector3(0f, 0f, -360), precisionModeRotationTime, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1);
        };

        Debug.Log("HIT!");
        float value = 0.5f;
        // Stack hits bounce less: the wheel rises 0.2 instead of 0.5, and the two yoyo loops bring
        // it back.
        if (stack) value = 0.2f;

        currentWheel.transform.DOMoveY(value, .06f).SetRelative().SetLoops(2, LoopType.Yoyo);

        currentScore ++;
        if (currentScore > highscore)
        {
            
            // The sound plays at most once per run and never on the first run. Its flag later
            // tells onDead whether to show the highscore badge.
            if (canPlayHighscoreSound && !firstTimePlay)
            {
                SoundMananger.instance.Play("Highscore");
                canPlayHighscoreSound = false;
            }

            highscore = currentScore;
            PlayerPrefs.SetInt("Highscore", highscore);
            PlayerPrefs.Save();
        }

        CheckPrecisionMode();

    }
    /// <summary>
    /// Stops play, freezes the wheel, writes highscore and score into the end screen, then chains a
    /// flash, a camera shake and a fade-in of the end panel.
    /// </summary>
    internal void onDead()
    {
        isDead = true;

        precisionShotAnim.gameObject.SetActive(false);

        currentWheel.transform.DOKill(false);
        currentAnim.Pause();
        currentAnim.Kill(false);

        canPlay = false;

        endGameUI.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "" + highscore;
        endGameUI.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "" + currentScore;
        // Each step waits on the previous one. An instant fade hides the flash before it is
        // enabled, the flash pulses to 0.8 and back, and the end panel's background fades in after
        // a 0.3 second delay.
        flashBlink.GetComponent<Image>().DOFade(0f, 0.01f).OnComplete(delegate {
            flashBlink.SetActive(true);
            Camera.main.transform.DOShakePosition(0.3f, 1f, 10, 90, false, true);
            flashBlink.GetComponent<Image>().DOFade(.8f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate {
                endGameUI.transform.GetChild(0).GetComponent<Image>().DOFade(0f, 0.01f).SetDelay(.3f).OnComplete(delegate {
                    endGameUI.SetActive(true);
                });
                endGameUI.transform.GetChild(0).GetComponent<Image>().DOFade(.8f, 0.44f).SetDelay(.3f);
            });
        });

        FacebookSdkManager.LogEvent("Score", currentScore);
        // The highscore badge, end screen child 3, appears only if the highscore sound played this
        // run.
        if (!canPlayHighscoreSound)
        {
            endGameUI.transform.GetChild(3).gameObject.SetActive(true);

            FacebookSdkManager.LogEvent("Highscore", highscore);
        }
    }


    void Update()
    {
        // canPlay stays false until getNextArrow's move tween finishes, so clicks while an arrow
        // is in transit are ignored.
        if (Input.GetMouseButtonDown(0) && canPlay && !isDead)
        {
            currentArrow.GetComponent<Arrow>().play();
            currentArrowIdx--;
            numArrow++;
            canPlay = false;

            

            // When the throw count reaches this level's green total, the next arrow is not fetched
            // here; CheckPrecisionMode fetches it after its delay. With 6 green arrows, the sixth
            // throw stops here.
            bool endLoopArrow = numArrow == greenArrows[currentLevel];
            if (currentArrowIdx >= 0 && !endLoopArrow)
            {
                getNextArrow();
            }

            // Debug option: every throw forces the index below zero, so the level clears at once.
            if (autoWin)
            {
                currentArrowIdx = -1;
                onCheckLevelClear();
            }
        }

        // Texts are rewritten every frame from the current state.
        if (isBoss)
        {
            currentWorldUI.text = "Boss:\n" + bossNames[currentBossIdx];
        }
        else
        {
            currentWorldUI.text = "Level " + getRealLevel();
        }

        scoreText.text = "" + currentScore;
        highscoreText.text = "" + highscore;
    }

    bool isInprecisionMode;
    public float precisionModeRotationTime = 8f;
    /// <summary>
    /// Called on each hit. When the throw count equals the green total, it pauses the wheel routine
    /// and plays the precision banner. After 1.5 seconds it brings up the first red arrow and
    /// starts an endless linear spin of -360 degrees every precisionModeRotationTime seconds.
    /// </summary>
    void CheckPrecisionMode()
    {
        if(numArrow == greenArrows[currentLevel])
        {
            // Does nothing while the end screen or the banner is already showing.
            if (endGameUI.activeInHierarchy || precisionShotAnim.gameObject.activeInHierarchy) return;

            isInprecisionMode = true;
            precisionShotAnim.play();

            currentAnim.Pause();
            canPlay = false;

            // On the first level of a run that still needs the tutorial, isTutorial is set so that
            // getNextArrow shows the tutorial and the spin waits for the hit that dismisses it.
            if (currentLevel == 0 && needToShowTutorial)
            {
                currentAnim.Pause();
                isTutorial = true;
            }
            DOVirtual.DelayedCall(1.5f, delegate {
                getNextArrow();
                if (!needToShowTutorial)
                {
                    currentWheel.transform.DORotate(new Vector3(0f, 0f, -360), precisionModeRotationTime, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1);
                }
            });

        }
    }

    bool isBoss;
    /// <summary>
    /// Gives a 1-based level counted across worlds of five: world 1 at level index 2 gives 2 + 1 +
    /// 5 = 8.
    /// </summary>
    int getRealLevel()
    {
        return currentLevel + 1 + 5 * currentWorld;
    }

    int currentScore;
    int highscore;
    int worldRecord;
    bool canPlayHighscoreSound;
    bool needToShowTutorial;
    Sequence currentAnim;

    bool canPlay;
    int numArrow;
    /// <summary>
    /// Does nothing until the whole stack has been thrown. Then it scatters the stuck arrows and
    /// shatters the wheel with strength scaled by the throws. It advances the level or world,
    /// updates the level markers and builds the next wheel. After delay t, it slides the camera
    /// over and spawns new arrows.
    /// </summary>
    internal void onCheckLevelClear()
    {
        Debug.Log("clear: "+ currentArrowIdx);
        if (islastArrow())
        {
            SoundMananger.instance.Play("WheelBreak");

            if(firstTimePlay && needToShowTutorial)
            {
                FacebookSdkManager.LogCompletedTutorialEvent("TutorialCompleted", true);
            }
            needToShowTutorial = false;

            Transform arrowsTransform = currentWheel.transform.GetChild(0);
            Debug.Log("AFF: " + arrowsTransform.childCount);

            int i = 0;
            // i stays 0. Detaching each arrow removes it from the container, so childCount shrinks
            // until the loop ends.
            while (i < arrowsTransform.childCount)
            {
                
                GameObject arrow = arrowsTransform.GetChild(i).gameObject;
                arrow.transform.parent = null;
                Debug.Log(arrow);
                arrow.GetComponent<Collider2D>().enabled = false;
                // Each arrow flies a random relative offset and spins 50 to 719 degrees over one
                // second, then is destroyed.
                arrow.transform.DOMove(new Vector3(UnityEngine.Random.Range(-12, 12), UnityEngine.Random.Range(-10, 10), 0), 1)
                    .SetRelative();

                arrow.transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(50, 720)), 1f, RotateMode.FastBeyond360)
                    .OnComplete(delegate
                    {
                        Destroy(arrow.gameObject);
                    });
            }

            currentWheel.transform.rotation = new Quaternion();
            currentWheel.transform.parent = null;

            Debug.Log("inicio");
            Explodable exp = currentWheel.GetComponentInChildren<Explodable>();
            exp.shatterType = Explodable.ShatterType.Voronoi;
            // Fragment detail and blast strength grow with the throws: 8 arrows give 16 extra
            // Voronoi points and a force of 241.
            exp.extraPoints = 2 * numArrow;
            exp.explode();

            ExplosionForce exForce = FindObjectOfType<ExplosionForce>();
            exForce.force = 30 * numArrow + 1;
            exForce.upliftModifer = -1;
            exForce.doExplosion(currentWheel.transform.position);
            Debug.Log("fim");

            canPlay = false;

            numArrow = 0;

            // t is how long the camera waits before moving on. It is 1.5 s normally and 3.7 s
            // after a boss, whose defeat animation starts 1.5 s in.
            float t = 1.5f;
            if (isBoss)
            {
                clearedABoss = true;

                DOVirtual.DelayedCall(1.5f, delegate
                {
                    bossDefeatedAnim.play();
                    // The boss index wraps to 0 after the last sprite and is saved, so the next
                    // boss carries over to later runs.
                    currentBossIdx++;
                    if (currentBossIdx >= bossesSprites.Count)
                    {
                        currentBossIdx = 0;
                    }
                    PlayerPrefs.SetInt("BossIdx", currentBossIdx);
                    PlayerPrefs.Save();
                    FacebookSdkManager.LogEvent("AchievedBoss", currentBossIdx);
                });

                t = 3.7f;
                // Beating a boss starts a new world at level 0. Only the best world reached is
                // saved, as WorldRecord.
                currentLevel = 0;
                currentWorld++;

                if(currentWorld > worldRecord)
                {
                    worldRecord = currentWorld;
                    PlayerPrefs.SetInt("WorldRecord", worldRecord);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                currentLevel++;
                // Reaching level index 2 stores NeedTutorial, so later runs skip the tutorial.
                if(currentLevel >= 2)
                {
                    PlayerPrefs.SetInt("NeedTutorial", 1);
                    PlayerPrefs.Save();
                }
            }

            if (isBoss)
            {
                // After a boss, markers 1 to 4 dim to 0.4 and every wheel of the finished world is
                // destroyed; the fresh list then tracks the new world.
                for (int s = 1; s <= 4; s++)
                {
                    levelUI.transform.GetChild(s).GetComponent<Image>().DOFade(.4f, 0.5f);
                }
                foreach(GameObject o in oldWheels)
                {
                    Destroy(o.gameObject);
                }
                oldWheels = new List<GameObject>();
            }
            else
            {
                // Otherwise markers 0 through the new level brighten to full opacity.
                for (int s = 0; s <= currentLevel; s++)
                {
                    levelUI.transform.GetChild(s).GetComponent<Image>().DOFade(1, 0.5f);
                }
            }

            createWheel();



            // Level index 4 is the boss. It takes the boss sprite, plays the intro after t and
            // keeps input off.
            if(currentLevel == 4)
            {
                isBoss = true;
                currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = bossesSprites[currentBossIdx];
                DOVirtual.DelayedCall(t, delegate {
                    bossIntroAnim.play();

                });
                canPlay = false;
            }
            else
            {
                isBoss = false;
                currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = baseWheelSprite;
            }

            // The camera moves 10 units per level, matching getCurrentCenterX, and new arrows
            // spawn only once it arrives.
            Camera.main.transform.DOMoveX(10*currentLevel, 1).SetDelay(t).OnComplete(delegate {
                createArrows();
            });

            FacebookSdkManager.LogAchievedLevelEvent("" + getRealLevel());

        }
    }

    public GameObject endGameUI;
    List<GameObject> oldWheels;
    bool clearedABoss;

    /// <summary>
    /// Places a wheel at the current level's x and hides every pre-placed arrow under its first
    /// child. It then re-enables a random few: from 1 to this level's maxAnchors, or up to 3 once
    /// any boss has been beaten. Picks may repeat, so fewer distinct arrows can show, and a max of
    /// 0 leaves none. The wheel is recorded for cleanup when the world ends.
    /// </summary>
    void createWheel()
    {
        currentWheel = Instantiate(wheelPrefab, new Vector3(getCurrentCenterX(), 3, 0), new Quaternion());
        currentWheel.name = "Wheel";

        Transform arrowsContainer = currentWheel.transform.GetChild(0);
        List<GameObject> arrows = new List<GameObject>();

        for (int i = 0; i < arrowsContainer.GetChildCount(); i++)
        {
            GameObject arrow = arrowsContainer.GetChild(i).gameObject;
            arrow.SetActive(false);
            arrows.Add(arrow);
        }

        int max = maxAnchors[currentLevel];
        if (clearedABoss) max = 3;

        int num = UnityEngine.Random.Range(1, max + 1);
        if (max == 0) num = 0;

        for (int i = 0; i < num; i++)
        {
            GameObject arrow = arrows[UnityEngine.Random.Range(0, arrows.Count)];
            arrow.SetActive(true);
        }

        oldWheels.Add(currentWheel);
    }

    public float getCurrentCenterX()
    {
        return currentLevel * 10;
    }

    /// <summary>
    /// Builds the throw stack just left of the top-left viewport corner: red arrows first, then
    /// green, each one unit higher. A sequence slides them in one by one. The index points at the
    /// top, so greens are thrown before reds. When the slide ends, the wheel's routines are
    /// rebuilt, one is picked for the real level and played, and the first arrow is brought up.
    /// </summary>
    void createArrows()
    {
        arrowsList = new List<GameObject>();
        Vector3 worldPoint = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, Camera.main.nearClipPlane));

        Sequence createArrowAnimation = DOTween.Sequence();

        for (int i = 0; i < redArrows[currentLevel]; i++)
        {
            Vector3 pos = greenArrowPrefab.transform.position;
            GameObject arrow = Instantiate(greenArrowPrefab, new Vector3(worldPoint.x - 10, pos.y + arrowsList.Count, pos.z), greenArrowPrefab.transform.rotation);
            arrow.GetComponent<Arrow>().setColor(Color.red);

            createArrowAnimation.Append(arrow.transform.DOMoveX(worldPoint.x, .05f).SetEase(Ease.InOutElastic));

            arrowsList.Add(arrow);
        }
        for (int i = 0; i < greenArrows[currentLevel]; i++)
        {
            Vector3 pos = greenArrowPrefab.transform.position;
            GameObject arrow = Instantiate(greenArrowPrefab, new Vector3(worldPoint.x - 10, pos.y + arrowsList.Count, pos.z), greenArrowPrefab.transform.rotation);

            createArrowAnimation.Append(arrow.transform.DOMoveX(worldPoint.x, .05f).SetEase(Ease.InOutElastic));

            arrowsList.Add(arrow);
        }

        currentArrowIdx = arrowsList.Count - 1;

        createArrowAnimation.OnComplete(delegate
        {
            
            // The old routine is killed before initAnimations replaces every sequence on the new
            // wheel.
            currentAnim.Kill();
            MovementRotines.instance.initAnimations(currentWheel.transform);
            currentAnim = MovementRotines.instance.getAnimation(getRealLevel());
            currentAnim.Play();

            getNextArrow();
        });
            
    }

    /// <summary>
    /// Moves arrowsList[currentArrowIdx] to the throwing spot under the wheel and enables input
    /// when it arrives. It does nothing after death, and it expects a non-negative index.
    /// </summary>
    void getNextArrow()
    {
        if (isDead || endGameUI.activeInHierarchy) return;

        // When both flags are set, the tutorial is shown and the wheel routine waits.
        if (isTutorial && needToShowTutorial)
        {
            tutorial.SetActive(true);
            currentAnim.Pause();
        }


        currentArrow = arrowsList[currentArrowIdx];
        currentArrow.transform.DOMove(new Vector3(getCurrentCenterX(), -2, 0), .1f).OnComplete(delegate
        {
            canPlay = true;
        });
        currentArrow.transform.DORotate(new Vector3(0, 0, 0), .1f, RotateMode.Fast);
    }

    public bool islastArrow()
    {
        return (currentArrowIdx < 0);
    }
}
