// The scripts that the game calls on their own: sounds, analytics, the Pay menu, the background,
// movement routines, geometry and the singletons.
using System;
using System.Collections.Generic;
using Delaunay.Geo;
using DG.Tweening;
using Facebook.Unity.Example;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void TheSoundManagerPlaysAndLoopsTheNamedSound()
    {
        Play.Begin();
        // The stub prints the pitch only when it is not 1 and adds (loop) only when loop is set,
        // so Woosh must play at pitch 1.5 without looping.
        SoundMananger.instance.Play("Woosh", 1.5f, true);
        Sound loop = SoundMananger.instance.PlayLoop("WheelHit");
        Assert.Equal("WheelHit", loop.name);
        Assert.Contains("Sound: Woosh pitch 1.5\n", Play.Output);
        Assert.Contains("Sound: WheelHit (loop)\n", Play.Output);
    }

    [Fact]
    public void TheSdkManagerActivatesTheAppAndLogsEvents()
    {
        Play.Begin();
        // Without a value the event line ends at the name, and with one it gets " = 3".
        FacebookSdkManager.LogEvent("Score");
        FacebookSdkManager.LogEvent("Score", 3);
        FacebookSdkManager.LogCompletedTutorialEvent("Tutorial", false);
        FacebookSdkManager.LogAchievedLevelEvent("4");
        // The app is activated during Begin, before any event is logged.
        Assert.Contains("FB: app activated", Play.Output);
        Assert.Contains("FB event: Score\nFB event: Score = 3\n", Play.Output);
        Assert.Contains("FB event: fb_mobile_tutorial_completion {fb_content_id: Tutorial, fb_success: 0}", Play.Output);
        Assert.Contains("FB event: fb_mobile_level_achieved {fb_level: 4}", Play.Output);
    }

    [Theory]
    [InlineData("gems", "Cancelled Response: {\"product\": \"gems\", \"action\": \"purchaseitem\", \"quantity\": 1")]
    [InlineData("", "Error Response: no product given")]
    public void PayingAnswersUnpaid(string product, string answer)
    {
        Play.Begin();
        new GameObject("Pay").AddComponent<Pay>();
        (GUILayout.typed, GUILayout.clicked) = (product, "Call Pay");
        PlayerLoop.Run(1f / 60);
        (GUILayout.typed, GUILayout.clicked) = (null, null);
        Assert.Contains(answer, Play.Output);
        Assert.DoesNotContain("Success", Play.Output);
    }

    [Fact]
    public void TheBackgroundFillsTheWiderAxisOfTheView()
    {
        Play.Begin();
        // The expected values fit a view 14 units tall and a scene background 8 tall: at aspect 1
        // the scale is 14 / 8.
        Assert.Equal(14f / 8, UnityEngine.Object.FindObjectOfType<FullScreenBG>().transform.localScale.x, 3);
        Camera.main.aspect = 2;
        var wide = new GameObject("Wide");
        wide.AddComponent<SpriteRenderer>().sprite = new Sprite("background", new Vector2(4, 8));
        wide.AddComponent<FullScreenBG>();
        // At aspect 2 the view is 28 wide by 14 tall, and for the 4 by 8 sprite 28 / 4 = 7 beats
        // 14 / 8 = 1.75, so the wider axis decides.
        Assert.Equal(28f / 4, wide.transform.localScale.x, 3);
    }

    [Fact]
    public void MovementRoutinesLoopOncePlayedAndFitTheLevel()
    {
        Play.Begin(stillWheel: false);
        Transform turner = new GameObject("Turner").transform;
        var routine = new MovementRotine { movements = new[] { new Movement { amount = 90, duration = 1 } } };
        // Init alone doesn't move the turner, which stays at 0 until Play is called.
        routine.Init(turner, true);
        Play.Seconds(0.5f);
        Assert.Equal(0, turner.rotation.angle);
        routine.getAnimation().Play();
        Play.Seconds(1.5f);
        // One 90 degree move over a second, repeated: 1.5 s after Play it is half-way into its
        // second pass, at 45 degrees.
        Assert.Equal(45, turner.rotation.angle, 1);

        MovementRotines routines = MovementRotines.instance;
        routines.initAnimations(turner);
        // The choice is random, so twenty draws check that levels 5 and 6 never get a routine
        // outside their range.
        for (int i = 0; i < 20; i++)
        {
            Assert.NotSame(routines.animations[2], routines.getAnimation(5));
            Assert.NotSame(routines.animations[0], routines.getAnimation(6));
        }
        // testRoutine 1 forces routine 1 whatever the level.
        routines.testRoutine = 1;
        for (int i = 0; i < 20; i++) Assert.Same(routines.animations[1], routines.getAnimation(3));

        // A level beyond every routine's range still gets a routine.
        routines.testRoutine = -1;
        routines.rotines = new[] { routines.rotines[0] };
        routines.initAnimations(turner);
        Assert.Same(routines.animations[0], routines.getAnimation(9));
    }

    [Fact]
    public void PolygonsAndSegmentsMeasureTheirShape()
    {
        // The square's corners run anticlockwise with area 1, and reversing them gives clockwise.
        var square = new List<Vector2> { new(0, 0), new(1, 0), new(1, 1), new(0, 1) };
        Assert.Equal(1, new Polygon(square).Area());
        Assert.Equal(Winding.COUNTERCLOCKWISE, new Polygon(square).Winding());
        square.Reverse();
        Assert.Equal(Winding.CLOCKWISE, new Polygon(square).Winding());
        Assert.Equal(Winding.NONE, new Polygon(new List<Vector2>()).Winding());

        var shorter = new LineSegment(Vector2.zero, new Vector2(3, 4));
        var longer = new LineSegment(Vector2.zero, new Vector2(6, 8));
        // A 3-4-5 segment is 5 long against 10, so CompareLengths_MAX ranks it after the longer
        // one while CompareLengths ranks it first.
        Assert.Equal(1, LineSegment.CompareLengths_MAX(shorter, longer));
        Assert.Equal(-1, LineSegment.CompareLengths(shorter, longer));
        Assert.Equal(0, LineSegment.CompareLengths(shorter, shorter));
        // Comparing a segment with a null end point must throw rather than return a result.
        Assert.Throws<InvalidOperationException>(() => LineSegment.CompareLengths(new LineSegment(null, Vector2.zero), shorter));
    }

    [Fact]
    public void ASecondSingletonDestroysItself()
    {
        Play.Begin();
        Second(() => GameController.instance);
        Second(() => SoundMananger.instance);
        Second(() => MovementRotines.instance);
        Second(() => BlockTypes.instance);
        Second(() => GameDataManager.instance);
    }

    static void Second<T>(Func<T> instance) where T : MonoBehaviour, new()
    {
        // When the scene has no instance, the helper adds a first one so a second has something to
        // clash with.
        T first = instance() == null ? new GameObject("First").AddComponent<T>() : instance();
        T second = new GameObject("Second").AddComponent<T>();
        // One frame gives both copies their start, after which the second must be destroyed and
        // the first still be the instance.
        PlayerLoop.Run(1f / 60);
        Assert.True(second == null);
        Assert.Same(first, instance());
    }
}
