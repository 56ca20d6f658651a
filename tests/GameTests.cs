// The game played on scene 0: a run, shots, the tutorial, precision shots, failing, clearing a
// level, the boss, restarting and the Inspector switches.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts with Play.Begin, which writes a new prefs file, seeds Random with 1 and loads
/// scene 0 afresh. Unless stillWheel is false, the wheel is held still and only Play.Shoot turns
/// it.
/// </summary>
public class GameTests
{
    [Fact]
    public void StartingARunShowsTheLevelAndSlidesTheArrowsIn()
    {
        // Played marks the first play as done, so no tutorial holds the wheel, and stillWheel
        // false keeps the real routines so the wheel turns.
        GameController game = Play.Begin(Play.Played + "Highscore=4\n", stillWheel: false);
        Assert.Equal(("Level 1", "0", "4"), (game.currentWorldUI.text, game.scoreText.text, game.highscoreText.text));
        Arrow[] arrows = Object.FindObjectsOfType<Arrow>();
        Assert.Equal(8, arrows.Length);
        Assert.Equal(2, arrows.Count(a => a.GetComponent<SpriteRenderer>().sprite == a.redSprite));
        // Viewport x 0 is the camera's left edge: with orthographicSize 5, aspect 1 and a camera
        // at x 0, x = 0 + (0 - 0.5) * 2 * 5 * 1 = -5, and seven of the eight arrows must sit there
        // to within 0.001.
        Assert.Equal(7, arrows.Count(a => System.Math.Abs(a.transform.position.x - Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).x) < 0.001f));
        // Wheel child 0 holds the anchors, and on level 1 none of them is shown.
        Assert.DoesNotContain(Play.Wheel.GetChild(0).children, anchor => anchor.gameObject.activeSelf);
        float angle = Play.Wheel.rotation.angle;
        Play.Seconds(0.5f);
        Assert.NotEqual(angle, Play.Wheel.rotation.angle);
    }

    [Fact]
    public void AShotSticksInTheTurningWheelAndTheBestIsSaved()
    {
        GameController game = Play.Begin(Play.Played + "Highscore=1\n");
        Play.Tap();
        float top = 0;
        // The loop runs 48 frames of 1/60 s, 0.8 s in all, and keeps the highest y the wheel
        // reaches.
        for (int i = 0; i < 48; i++, top = System.Math.Max(top, Play.Wheel.position.y)) PlayerLoop.Run(1f / 60);
        Assert.True(top > 3.3f);
        Arrow first = Play.Wheel.GetComponentInChildren<Arrow>();
        Play.Wheel.rotation = Quaternion.Euler(0, 0, 90);
        // After the quarter turn the expected point fits a wheel centred at (0, 3) with the arrow
        // 2.5 below it, since an offset (0, -2.5) turned 90 degrees anticlockwise becomes (2.5,
        // 0).
        Assert.Equal(2.5f, first.transform.position.x, 3);
        Assert.Equal(3f, first.transform.position.y, 3);
        // The first hit only equals the stored best of 1, so no highscore sound yet.
        Assert.Equal(0, Play.Count("Sound: Highscore"));
        Play.Shoot(60);
        Play.Shoot(120);
        Assert.Equal(("3", "3"), (game.scoreText.text, game.highscoreText.text));
        // The shots at 60 and 120 each raise the best, yet the highscore sound is expected only
        // once.
        Assert.Equal(1, Play.Count("Sound: Highscore"));
        Assert.Equal(3, Play.Count("Sound: WheelHit"));
        Assert.Equal(3, Play.Count("Haptic: LightImpact"));
        Assert.Contains("Highscore=3", File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void AFirstPlayShowsTheTutorialAndHoldsTheWheelUntilTheFirstHit()
    {
        // An empty prefs file is a first play, which shows the tutorial and keeps the wheel still
        // for the whole second.
        GameController game = Play.Begin("", stillWheel: false);
        Assert.True(game.tutorial.activeSelf);
        float angle = Play.Wheel.rotation.angle;
        Play.Seconds(1);
        Assert.Equal(angle, Play.Wheel.rotation.angle);
        Play.Tap();
        Play.Seconds(0.8f);
        Assert.False(game.tutorial.activeSelf);
        // The first hit sets the best to 1 without the highscore sound.
        Assert.Equal("1", game.highscoreText.text);
        Assert.Equal(0, Play.Count("Sound: Highscore"));
        Assert.NotEqual(angle, Play.Wheel.rotation.angle);
    }

    [Fact]
    public void PrecisionShotsStackARedArrowUnderAGreenOne()
    {
        GameController game = Play.Begin("");
        Play.ShootGreens();
        Assert.Contains("Sound: PrecisionShot", Play.Output);
        Assert.True(game.tutorial.activeSelf);
        Arrow green = Play.Wheel.GetComponentInChildren<Arrow>();
        // The shot at 0 lands on the first green arrow, so its sprite opens and it gains a shown
        // child 0 and a red arrow as child 1.
        Play.Shoot(0);
        Assert.Same(green.greenOpenSprite, green.GetComponent<SpriteRenderer>().sprite);
        Assert.True(green.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("red arrow", green.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(game.tutorial.activeSelf);
        float angle = Play.Wheel.rotation.angle;
        Play.Seconds(1);
        // After the hit the wheel turns 45 degrees clockwise in one second, checked to one decimal
        // place.
        Assert.Equal(angle - 45, Play.Wheel.rotation.angle, 1);
    }

    [Theory]
    [InlineData("anchor")]
    [InlineData("same colour")]
    [InlineData("capped arrow")]
    [InlineData("red on the bare wheel")]
    public void AWrongHitEndsTheRun(string way)
    {
        GameController game = Play.Begin();
        // The anchor way shows the first anchor at angle 0, so the next shot at 0 hits it. The
        // same colour way puts a green at 0 and shoots another green onto it.
        if (way == "anchor") Play.Wheel.GetChild(0).GetChild(0).gameObject.SetActive(true);
        else if (way == "same colour") Play.Shoot(0);
        else Play.ShootGreens();
        // The capped way first puts a red on the green at 0, and the last shot then lands on that
        // red.
        if (way == "capped arrow") Play.Shoot(0);
        // The bare wheel way shoots at 30, between greens set 60 degrees apart.
        Play.Shoot(way == "red on the bare wheel" ? 30 : 0);
        Play.Seconds(1.5f);
        Assert.Equal(1, Play.Count("Sound: ArrowWrong"));
        Assert.True(game.flashBlink.activeSelf && game.endGameUI.activeSelf);
        // End screen child 1 holds the best then the score, child 2 is the start button and child
        // 3 appears only for a new best.
        Transform scores = game.endGameUI.transform.GetChild(1);
        Assert.Equal(game.highscoreText.text, scores.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(game.scoreText.text, scores.GetChild(1).GetComponent<Text>().text);
        Assert.Contains("FB event: Score = " + game.scoreText.text, Play.Output);
        // Played stores no Highscore, so any point is a new best, and only the anchor way ends
        // with 0 points.
        bool beaten = way != "anchor";
        Assert.Equal(beaten, game.endGameUI.transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal(beaten, Play.Output.Contains("FB event: Highscore"));
    }

    [Fact]
    public void TheLastRedArrowBreaksTheWheelAndTheNextLevelComes()
    {
        GameController game = Play.Begin("");
        Transform wheel = Play.Wheel;
        int fragments = RemoveExplodedPieces.allFragments.Count;
        Play.ShootGreens();
        Play.Shoot(0);
        // Level 1 has two red arrows, so this second red shot, onto the green at 60, is the last
        // one.
        Play.Shoot(60);
        Assert.Contains("Sound: WheelBreak", Play.Output);
        Assert.Equal(0, wheel.GetChild(0).childCount);
        Assert.False(wheel.gameObject.activeSelf);
        Assert.True(RemoveExplodedPieces.allFragments.Count > fragments);
        // Each new fragment must fly outward, so its velocity has a positive dot product with its
        // offset from the wheel centre.
        Assert.All(RemoveExplodedPieces.allFragments.Skip(fragments), f =>
            Assert.True(Vector2.Dot(f.GetComponent<Rigidbody2D>().velocity, f.transform.position - wheel.position) > 0));
        Assert.Contains("fb_mobile_tutorial_completion {fb_content_id: TutorialCompleted, fb_success: 1}", Play.Output);
        Assert.Contains("fb_mobile_level_achieved {fb_level: 2}", Play.Output);
        Play.Seconds(3);
        Assert.Equal(1, game.levelUI.transform.GetChild(1).GetComponent<Image>().color.a);
        // The next level is built 10 units to the right and the camera is expected there after 3
        // seconds.
        Assert.Equal(10, Camera.main.transform.position.x, 3);
        Assert.Equal(10, Play.Wheel.position.x);
        Assert.Equal("Level 2", game.currentWorldUI.text);
    }

    [Fact]
    public void TheBossComesFifthAndBeatingItStartsTheNextWorld()
    {
        // BossIdx 2 picks the third boss sprite, and autoWin with autoBoss brings the boss within
        // a second.
        GameController game = Play.Begin(Play.Played + "BossIdx=2\n", autoWin: true, autoBoss: true);
        Play.Seconds(1);
        Assert.Equal("Boss:\nVortex", game.currentWorldUI.text);
        Assert.True(game.bossIntroAnim.gameObject.activeSelf);
        Assert.Equal("Vortex", game.bossIntroAnim.bossNameText.text);
        Assert.Same(game.bossesSprites[2], Play.Wheel.GetComponent<SpriteRenderer>().sprite);
        Play.Seconds(2);
        Play.Tap();
        Assert.Contains(Play.Wheel.GetChild(0).children, anchor => anchor.gameObject.activeSelf);
        Play.Seconds(2);
        Assert.True(game.bossDefeatedAnim.gameObject.activeSelf);
        Assert.Equal("Vortex", game.bossDefeatedAnim.bossNameText.text);
        Assert.Contains("FB event: AchievedBoss = 0", Play.Output);
        string prefs = File.ReadAllText(PlayerPrefs.path);
        // After the win the saved BossIdx is 0 and WorldRecord is 1.
        Assert.Contains("BossIdx=0", prefs);
        Assert.Contains("WorldRecord=1", prefs);
        Play.Seconds(3);
        Assert.Equal("Level 6", game.currentWorldUI.text);
        // The next world begins at level 6 with the camera back at x 0.
        Assert.Equal(0, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void TheStartButtonBeginsANewRunThatRemembersTheBest()
    {
        GameController first = Play.Begin();
        Play.Shoot(0);
        // Two shots at 0 put a green on a green and end the run with 1 point.
        Play.Shoot(0);
        Play.Seconds(1.5f);
        first.endGameUI.transform.GetChild(2).GetComponent<Button>().onClick.Invoke();
        Play.Seconds(1);
        GameController second = GameController.instance;
        // A destroyed object compares equal to null, so the first controller is gone and a new
        // instance has taken its place.
        Assert.True(first == null && second != null);
        Assert.False(second.endGameUI.activeSelf);
        // The new run starts at 0 and shows the best of 1 that the first run saved.
        Assert.Equal(("0", "1"), (second.scoreText.text, second.highscoreText.text));
        Assert.Same(Object.FindObjectOfType<SoundMananger>(), SoundMananger.instance);
    }

    [Fact]
    public void TheSwitchesDeleteTheSaveAndClearALevelATap()
    {
        // deleteSaveData clears the stored Highscore of 7, and autoWin clears a level with each
        // tap.
        GameController game = Play.Begin("Highscore=7\n", autoWin: true, deleteSaveData: true);
        Assert.Equal("0", game.highscoreText.text);
        Assert.DoesNotContain("Highscore", File.ReadAllText(PlayerPrefs.path));
        Play.Tap();
        Play.Seconds(3.5f);
        Play.Tap();
        Play.Seconds(1);
        Assert.Equal("Level 3", game.currentWorldUI.text);
        // NeedTutorial is written back to the prefs file.
        Assert.Contains("NeedTutorial=1", File.ReadAllText(PlayerPrefs.path));
    }
}
