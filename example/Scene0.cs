// Scene 0 as the Unity scene holds it, built with blank placeholder sprites. Register() hands it to
// SceneManager, so that LoadScene(0) builds it at the start and again for the start button.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal static class Scene0
{
    // The GameController's Inspector switches, set from the command line.
    internal static bool autoWin, autoBoss, deleteSaveData;
    /// <summary>
    /// Stays -1 unless a testRoutine= argument is given; Build copies it onto MovementRotines each
    /// time the scene is built.
    /// </summary>
    internal static int testRoutine = -1;
    /// <summary>
    /// Reassigned on every Build, so after the start button reloads the scene Program.Show reads
    /// the new canvas.
    /// </summary>
    internal static GameObject canvas;

    /// <summary>
    /// Build makes one Sound per name, each with a clip of the same name, in this order.
    /// </summary>
    internal static readonly string[] soundNames =
        { "WheelHit", "ArrowStack", "ArrowWrong", "Woosh", "WheelBreak", "Highscore", "PrecisionShot", "BossIntro", "BossDefeat" };

    internal static void Register() => SceneManager.scenes[0] = Build;

    static GameObject Make(string name, Transform parent = null, bool active = true, bool prefab = false)
    {
        // With prefab true the object stays out of PlayerLoop.objects, so it gets no messages
        // until Instantiate clones it.
        var g = new GameObject(name, prefab);
        // The parent is set before SetActive, so the Wake that SetActive triggers already sees
        // whether the parent is active.
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static T With<T>(GameObject g, Sprite sprite = null) where T : Component, new()
    {
        // Every component added this way gets a SpriteRenderer first; with no sprite argument it
        // gets a 1 by 1 sprite named after the object.
        g.AddComponent<SpriteRenderer>().sprite = sprite ?? new Sprite(g.name, new Vector2(1, 1));
        return g.AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Make(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Panels start hidden unless active is passed as true.
    /// </summary>
    static Image Panel(string name, Transform parent, bool active = false) => Make(name, parent, active).AddComponent<Image>();

    static void Build()
    {
        Camera camera = Make("Main Camera").AddComponent<Camera>();
        // With y at 1 and a half-height of 7, the view spans y from -6 to 8; at 9:16 its
        // half-width is 7 × 9/16, about 3.94.
        camera.transform.position = new Vector3(0, 1, -10);
        camera.orthographicSize = 7;
        camera.aspect = 9f / 16;
        With<FullScreenBG>(Make("Background"), new Sprite("background", new Vector2(4, 8)));

        Make("SoundMananger").AddComponent<SoundMananger>().sounds =
            soundNames.Select(n => new Sound { name = n, clip = new AudioClip { name = n } }).ToArray();
        MovementRotines routines = Make("MovementRotines").AddComponent<MovementRotines>();
        routines.isRelative = true;
        routines.testRoutine = testRoutine;
        routines.rotines = new[]
        {
            new MovementRotine { movements = new[] { new Movement { amount = 360, duration = 4 } }, maxLevel = 5 },
            new MovementRotine { movements = new[] { new Movement { amount = -180, duration = 2 }, new Movement { amount = 180, duration = 2, delay = 0.5f } } },
            new MovementRotine { movements = new[] { new Movement { amount = 360, duration = 2 }, new Movement { amount = -360, duration = 3 } }, minLevel = 6 },
        };
        Make("ExplosionForce").AddComponent<ExplosionForce>();
        Make("FacebookSdkManager").AddComponent<FacebookSdkManager>();

        // The wheel: a circle trigger, and inactive anchors around its rim pointing at the centre.
        GameObject wheel = Make("WheelPrefab", prefab: true);
        // Radius 1.75 is half the 3.5-wide wheel sprite.
        With<CircleCollider2D>(wheel, new Sprite("wheel", new Vector2(3.5f, 3.5f))).radius = 1.75f;
        wheel.AddComponent<Explodable>();
        wheel.AddComponent<RemoveExplodedPieces>();
        GameObject anchors = Make("Anchors", wheel.transform, prefab: true);
        // Eight anchors at 45° steps. At i = 0 the anchor sits at (0, -2.5), straight below the
        // centre; at i = 2 its angle is 90° and its position is (2.5, 0). Each centre lies 0.75
        // beyond the 1.75 rim.
        for (int i = 0; i < 8; i++)
        {
            GameObject anchor = Make("anchor", anchors.transform, false, true);
            anchor.transform.rotation = Quaternion.Euler(0, 0, 45 * i);
            // The position is set after the parent, so the setter stores it relative to the wheel.
            anchor.transform.position = new Vector3(2.5f * System.MathF.Sin(System.MathF.PI / 4 * i), -2.5f * System.MathF.Cos(System.MathF.PI / 4 * i));
            With<CapsuleCollider2D>(anchor).size = new Vector2(0.25f, 2);
        }

        GameObject arrowPrefab = Make("Arrow", prefab: true);
        // y of -6 is the bottom edge of the camera view set above.
        arrowPrefab.transform.position = new Vector3(0, -6);
        // The collider matches the arrow sprite, 0.25 by 2.
        With<CapsuleCollider2D>(arrowPrefab, new Sprite("green arrow", new Vector2(0.25f, 2))).size = new Vector2(0.25f, 2);
        arrowPrefab.AddComponent<Rigidbody2D>();
        Arrow arrow = arrowPrefab.AddComponent<Arrow>();
        arrow.speed = 15;
        arrow.redSprite = new Sprite("red arrow", new Vector2(0.25f, 2));
        arrow.greenOpenSprite = new Sprite("green open arrow", new Vector2(0.25f, 2));
        arrow.feedbackCircle = Make("FeedbackCircle", prefab: true);
        arrow.feedbackCircle.AddComponent<SpriteRenderer>();
        Make("Open", arrowPrefab.transform, false, true);

        canvas = Make("Canvas");
        GameObject levelUI = Make("LevelProgress", canvas.transform);
        // Five markers, the first at alpha 1 and the rest at 0.4, so Program prints the start as
        // "#----".
        for (int i = 0; i < 5; i++) Panel("Level " + (i + 1), levelUI.transform, true).color = new Color(1, 1, 1, i == 0 ? 1 : 0.4f);

        // The end panel starts hidden, and with it every child made below.
        GameObject end = Panel("EndPanel", canvas.transform).gameObject;
        Panel("Fade", end.transform, true);
        GameObject scores = Make("Scores", end.transform);
        Label("Best", scores.transform);
        Label("Score", scores.transform);
        GameObject start = Make("StartButton", end.transform);
        // The Button sits on the same object; a typed "start" in Program invokes its onClick.
        start.AddComponent<StartButton>().startButton = start.AddComponent<Button>();
        Label("New best!", end.transform, "New best!", false);

        Image tutorial = Panel("Tutorial", canvas.transform);
        Label("Hint", tutorial.transform, "Tap to shoot");
        PrecisionShotsAnimation precision = Panel("PrecisionShots", canvas.transform).gameObject.AddComponent<PrecisionShotsAnimation>();
        precision.greenArrow = Panel("Green", precision.transform);
        precision.redArrow = Panel("Red", precision.transform);
        // The precision animation reuses the same open-arrow sprite object as the arrow prefab.
        precision.openSprite = arrow.greenOpenSprite;
        precision.fitSpot = Make("FitSpot", precision.transform).transform;
        precision.text = Label("Title", precision.transform, "Precision shots!");

        BossIntroAnim intro = Panel("BossIntro", canvas.transform).gameObject.AddComponent<BossIntroAnim>();
        intro.titleText = Label("Title", intro.transform, "Boss fight!");
        intro.bossNameText = Label("Name", intro.transform);
        intro.bossImage = Panel("Boss", intro.transform);
        BossDefeatedAnim defeated = Panel("BossDefeated", canvas.transform).gameObject.AddComponent<BossDefeatedAnim>();
        defeated.titleText = Label("Title", defeated.transform, "Boss");
        defeated.bossNameText = Label("Name", defeated.transform);
        defeated.defeatedText = Label("Defeated", defeated.transform, "Defeated!");
        defeated.bossImage = Panel("Boss", defeated.transform);

        // The fields below are filled after AddComponent; Start reaches GameController only in a
        // later PlayerLoop.Run, by which time all of them are set.
        GameController game = Make("GameController").AddComponent<GameController>();
        game.wheelPrefab = wheel;
        game.greenArrowPrefab = arrowPrefab;
        game.levelUI = levelUI;
        // The level, score and best labels start empty, and Program prints a text only once it is
        // non-empty.
        game.currentWorldUI = Label("Level", canvas.transform);
        game.scoreText = Label("Score", canvas.transform);
        game.highscoreText = Label("Best", canvas.transform);
        game.bossNames = new System.Collections.Generic.List<string> { "Sawblade", "Clockwork", "Vortex" };
        // One sprite per boss name, in the same order, so index i of both lists refers to the same
        // boss.
        game.bossesSprites = game.bossNames.Select(n => new Sprite(n, new Vector2(3.5f, 3.5f))).ToList();
        game.flashBlink = Panel("Flash", canvas.transform).gameObject;
        game.precisionShotAnim = precision;
        game.bossIntroAnim = intro;
        game.bossDefeatedAnim = defeated;
        game.tutorial = tutorial.gameObject;
        game.endGameUI = end;
        // The command-line switches are copied on every build, so a rebuild from the start button
        // keeps them.
        game.autoWin = autoWin;
        game.autoBoss = autoBoss;
        game.deleteSaveData = deleteSaveData;
    }
}
