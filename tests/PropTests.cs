/*
 * Exercises the scene's clickable and draggable props by building each scene in code through Load,
 * then feeding clicks, drags and elapsed time through Host and checking the objects that result.
 * Each test declares its locals first and assigns them inside the Load callback, because the
 * objects exist only once Host loads the scene; the asserts read them afterwards. Most props are
 * UniversalDownButton components built under different object names, with light1 to light4, Drumy
 * and LiftOnOffButton wired to whatever the test needs to observe. Props are placed a few units
 * apart so that each click lands on one collider only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropTests : Rooms
{
    /// <summary>
    /// Returns count distinct Sprite objects named s0, s1 and so on; the tests compare them with
    /// Assert.Same, so identity matters rather than content.
    /// </summary>
    static List<Sprite> Sprites(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = "s" + i }).ToList();
    }

    /// <summary>
    /// Builds a one-unit sprite at (x, 0, 0) with a PolygonCollider2D to receive clicks, a
    /// UniversalDownButton and an AudioSource as its Drumy; light1 and light2 stay null when not
    /// passed. Sprite here is the Rooms helper, not the engine type.
    /// </summary>
    static UniversalDownButton Prop(string name, float x, GameObject light1 = null, GameObject light2 = null)
    {
        GameObject go = Sprite(name, new Vector3(x, 0, 0));
        go.AddComponent<PolygonCollider2D>();
        var prop = go.AddComponent<UniversalDownButton>();
        prop.Drumy = go.AddComponent<AudioSource>();
        prop.light1 = light1;
        prop.light2 = light2;
        return prop;
    }

    /// <summary>
    /// Parents a new empty object under parent, so a test can hang parts such as airflow or clock
    /// hands off a prop.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    [Fact]
    public void ClickOnTheSwitchTogglesBothLights()
    {
        // These stay null until Load runs the build callback, which assigns them.
        GameObject lamp = null, lamp2 = null;
        UniversalDownButton button = null;
        Load(() =>
        {
            MainCamera();
            lamp = new GameObject("Lamp");
            lamp2 = new GameObject("Lamp2");
            button = Prop("OnOff", 0, lamp, lamp2);
        });

        // New GameObjects start active, so the first click must switch both lamps off and start
        // the Drumy sound, and the second click brings both back.
        Click(Vector3.zero);
        Assert.False(lamp.activeSelf || lamp2.activeSelf);
        Assert.True(button.Drumy.isPlaying);
        Click(Vector3.zero);
        Assert.True(lamp.activeSelf && lamp2.activeSelf);
    }

    [Fact]
    public void LiftButtonSlidesTheDoorsAndTakesClicksOnlyWhenTheyStop()
    {
        GameObject left = null, right = null;
        UniversalDownButton button = null;
        List<Sprite> states = Sprites(3);
        Load(() =>
        {
            MainCamera();
            left = new GameObject("Left");
            right = new GameObject("Right");
            button = Prop("LiftButton", 0, left, right);
            button.LiftOnOffButton = states;
        });
        var collider = button.GetComponent<PolygonCollider2D>();

        // The second click lands while the doors are still sliding. The collider stays disabled
        // for at least 1.3 s and is back by 1.5 s, and only states[1] shows afterwards, so that
        // click is dropped, not queued.
        Click(Vector3.zero);
        Click(Vector3.zero);
        Assert.False(collider.enabled);
        Host.Run(1.3f);
        Assert.False(collider.enabled);
        Host.Run(0.2f);
        Assert.True(collider.enabled);
        Assert.Same(states[1], button.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(6.455f, left.transform.localPosition.x, 0.001f);
        Assert.Equal(3.123f, right.transform.localPosition.x, 0.001f);

        // Once the doors have stopped, a further click advances to states[2] and moves the left
        // door again.
        Click(Vector3.zero);
        Host.Run(1.5f);
        Assert.Same(states[2], button.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(5.348f, left.transform.localPosition.x, 0.001f);
    }

    [Fact]
    public void AcTogglesItsAirflowAndCoolness()
    {
        ParticleSystem air = null;
        GameObject cool = null;
        Load(() =>
        {
            MainCamera();
            // Air and Cool are linked to the prop only by being its children. Cool starts inactive
            // and air starts stopped, so the first click has to turn both on.
            GameObject ac = Prop("ac", 0).gameObject;
            air = Child("Air", ac).AddComponent<ParticleSystem>();
            cool = Child("Cool", ac);
            cool.SetActive(false);
        });

        Click(Vector3.zero);
        Assert.True(air.isPlaying && cool.activeSelf);
        Click(Vector3.zero);
        Assert.False(air.isPlaying || cool.activeSelf);
    }

    [Fact]
    public void ArrowPicksTheShowThatStartShows()
    {
        GameObject[] shows = new GameObject[3];
        AudioSource[] music = new AudioSource[3];
        SpriteRenderer arrowScreen = null, poster = null;
        List<Sprite> pictures = Sprites(4);
        Load(() =>
        {
            MainCamera();
            arrowScreen = new GameObject("ArrowScreen").AddComponent<SpriteRenderer>();
            poster = new GameObject("Poster").AddComponent<SpriteRenderer>();
            // The arrow sits at x -2, with the arrow screen as its light1 and the four pictures as
            // its states.
            Prop("Arrow", -2, arrowScreen.gameObject).LiftOnOffButton = pictures;
            // All three players are started here, so the test can show that pressing Start stops
            // every one of them.
            string[] players = { "drum", "dhol", "guitarsound" };
            for (int i = 0; i < 3; i++)
            {
                shows[i] = new GameObject("Show" + i);
                music[i] = new GameObject(players[i]).AddComponent<AudioSource>();
                music[i].Play();
            }
            UniversalDownButton start = Prop("StartBtn", 2, shows[0], shows[1]);
            start.light3 = shows[2];
            start.light4 = poster.gameObject;
            start.LiftOnOffButton = pictures;
        });

        // After two arrow clicks, GameManager.Instance.count reads 2 and the screen shows
        // pictures[2], so the shown picture follows the count.
        Click(new Vector3(-2, 0, 0));
        Click(new Vector3(-2, 0, 0));
        Assert.Equal(2, GameManager.Instance.count);
        Assert.Same(pictures[2], arrowScreen.sprite);
        // With count at 2, Start activates only shows[1] (its light2), puts pictures[2] on the
        // poster and leaves no music source playing.
        Click(new Vector3(2, 0, 0));
        Assert.Equal(new[] { false, true, false }, shows.Select(s => s.activeSelf));
        Assert.Same(pictures[2], poster.sprite);
        Assert.DoesNotContain(music, m => m.isPlaying);
    }

    [Fact]
    public void DoorSwingsOpenThenLightsUpAndTheNextClickShutsItAndPutsTheLightOut()
    {
        GameObject light = null;
        UniversalDownButton door = null;
        Load(() =>
        {
            MainCamera();
            light = new GameObject("RoomLight");
            light.SetActive(false);
            door = Prop("door1", 0, light);
        });

        // The light comes on only between 0.9 s and 1.0 s, once the door has turned to 246 degrees
        // about y. Closing is quicker: within 0.2 s the light is out and the rotation is back to
        // 0. A third click opens the door again.
        Click(Vector3.zero);
        Host.Run(0.9f);
        Assert.False(light.activeSelf);
        Host.Run(0.1f);
        Assert.True(light.activeSelf);
        Assert.Equal(246, door.transform.rotation.eulerAngles.y, 0.01f);
        Click(Vector3.zero);
        Host.Run(0.2f);
        Assert.False(light.activeSelf);
        Assert.Equal(0, door.transform.rotation.eulerAngles.y, 0.01f);
        Click(Vector3.zero);
        Host.Run(1);
        Assert.True(light.activeSelf);
    }

    [Fact]
    public void PoppedBalloonComesBackAfterOneAndAHalfSeconds()
    {
        UniversalDownButton balloon = null;
        ParticleSystem burst = null;
        Load(() =>
        {
            MainCamera();
            burst = new GameObject("Burst").AddComponent<ParticleSystem>();
            balloon = Prop("Balloon", 0, null, burst.gameObject);
            // light1 points at the balloon itself, and it can only be set after Prop has created
            // that object.
            balloon.light1 = balloon.gameObject;
        });

        // The burst plays at once. The balloon is hidden at 1.4 s and is back by 1.6 s with its
        // collider enabled again.
        Click(Vector3.zero);
        Assert.True(burst.isPlaying);
        Host.Run(1.4f);
        Assert.False(balloon.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.True(balloon.gameObject.activeSelf);
        Assert.True(balloon.GetComponent<PolygonCollider2D>().enabled);
    }

    [Fact]
    public void PrinterPrintsACopyAtItsSpotAndTheBinDestroysPensOnly()
    {
        UniversalDownButton printer = null;
        GameObject pen = null, cup = null;
        Load(() =>
        {
            MainCamera();
            // The Page sprite at (4, 4) is the printer's light1 and serves as the template for the
            // printed copy. The bin's collider is made a trigger so that objects can pass into it.
            printer = Prop("Printer", 0, Sprite("Page", new Vector3(4, 4, 0)));
            Prop("Bin", -5).GetComponent<PolygonCollider2D>().isTrigger = true;
            pen = Sprite("Pen", new Vector3(5, 0, 0));
            pen.tag = "Pen";
            pen.AddComponent<BoxCollider2D>();
            cup = Sprite("Cup", new Vector3(5, 2, 0));
            cup.AddComponent<BoxCollider2D>();
        });

        Click(Vector3.zero);
        Assert.True(printer.Drumy.isPlaying);
        // Engine copies carry the "(Clone)" suffix, which is how the printed page is found.
        Near(new Vector3(-13.12f, -0.79f, 0), GameObject.Find("Page(Clone)").transform.position);

        // stop is set to true first, so the last assert shows that the bin clears it. Both objects
        // are then put inside the bin's one-unit collider at x -5.
        CameraMovement_j.stop = true;
        pen.transform.position = new Vector3(-4.8f, 0, 0);
        cup.transform.position = new Vector3(-5.2f, 0, 0);
        Host.Frame();
        // pen == null holds after Destroy because of Unity's overloaded equality, and only the
        // object tagged Pen is removed.
        Assert.True(pen == null);
        Assert.True(cup != null);
        Assert.False(CameraMovement_j.stop);
    }

    [Fact]
    public void EachClickShowsTheNextSpriteOrPlaysTheNextClipWrappingRound()
    {
        StateChangerObject sprites = null, clips = null;
        Sprite[] states = Sprites(3).ToArray();
        Load(() =>
        {
            MainCamera();
            // The Tile at x -1 and the Toy at x 1 each get a BoxCollider2D, so that every click
            // hits exactly one of them.
            sprites = Sprite("Tile", new Vector3(-1, 0, 0)).AddComponent<StateChangerObject>();
            sprites.gameObject.AddComponent<BoxCollider2D>();
            sprites.isSpriteBased = true;
            sprites.arrayOfSpritesToChangeWith = states;
            clips = Sprite("Toy", new Vector3(1, 0, 0)).AddComponent<StateChangerObject>();
            clips.gameObject.AddComponent<BoxCollider2D>();
            clips.gameObject.AddComponent<Animator>();
            clips.arrayOfAnimatioinClips = states.Select(s => new AnimationClip { name = s.name }).ToArray();
        });

        // Each round clicks both objects once. The indices 0, 1, 2, 0 show that the first click
        // picks the first state and the fourth wraps back to it.
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            Click(new Vector3(-1, 0, 0));
            Click(new Vector3(1, 0, 0));
            Assert.Same(states[i], sprites.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(states[i].name, clips.GetComponent<Animator>().playingState);
        }
    }

    [Fact]
    public void DraggedObjectFollowsThePointerAndRaisesItsEvents()
    {
        Drag note = null;
        Load(() =>
        {
            MainCamera();
            note = Sprite("Note", Vector3.zero).AddComponent<Drag>();
        });
        // The handlers are attached after Load, since the note exists only from then on.
        var events = new List<string>();
        note.ActionDownEvent += () => events.Add("down");
        note.ActionMoveEvent += () => events.Add("move");
        note.ActionUpEvent += () => events.Add("up");

        // Pressing at (0.3, 0.2) on a note at the origin keeps the offset (-0.3, -0.2), so moving
        // to (2, 1) leaves the note at (1.7, 0.8).
        Drag(new Vector3(0.3f, 0.2f, 0), new Vector3(2, 1, 0));

        Near(new Vector3(1.7f, 0.8f, 0), note.transform.position);
        Assert.Equal(new[] { "down", "move", "up" }, events);
    }

    [Fact]
    public void MovingCameraKeepsToItsTrackAndStopsTheCameraWhileHeld()
    {
        Camera camera = null;
        Drag mover = null;
        Load(() =>
        {
            camera = Room();
            // Room supplies the camera movement, item dragging and sound manager. The mover starts
            // at y -1.8255, which is its track.
            mover = Sprite("MovingCamera", new Vector3(5, -1.8255f, 0)).AddComponent<Drag>();
        });

        // Holding the mover sets stop. Moving the pointer to (20, 3) changes only x and leaves y
        // on the track, the camera stays at x 0, and releasing clears stop.
        Host.Press(mover.transform.position);
        Host.Frame();
        Assert.True(CameraMovement_j.stop);
        Host.MoveTo(new Vector3(20, 3, 0));
        Host.Frame();
        Near(new Vector3(11.47f, -1.825f, 0), mover.transform.position);
        Assert.Equal(0, camera.transform.position.x);
        Host.Release();
        Host.Frame();
        Assert.False(CameraMovement_j.stop);
    }

    [Fact]
    public void ObjectDraggedOnABackgroundStaysWithinIt()
    {
        GameObject box = null;
        Load(() =>
        {
            MainCamera();
            // A 12 by 6 background centred at x 2 spans x -4 to 8 and y -3 to 3.
            GameObject background = Sprite("Background", new Vector3(2, 0, 0), 12, 6);
            box = Sprite("Box", Vector3.zero);
            box.AddComponent<DragOBj>().bgTransform = background.transform;
        });

        // Pressing at (0.2, 0.1) keeps an offset of (-0.2, -0.1), so moving to (3, 2) puts the box
        // at (2.8, 1.9).
        Host.Press(new Vector3(0.2f, 0.1f, 0));
        Host.Frame();
        Host.MoveTo(new Vector3(3, 2, 0));
        Host.Frame();
        Near(new Vector3(2.8f, 1.9f, 0), box.transform.position);
        // (20, -9) less the offset gives (19.8, -9.1), which is clamped to the background's corner
        // at (8, -3); the box's centre, not its edge, is what gets clamped.
        Host.MoveTo(new Vector3(20, -9, 0));
        Host.Frame();
        Near(new Vector3(8, -3, 0), box.transform.position);
        Host.Release();
        Host.Frame();

        // A press at (4, 0) misses the box, which now sits at (8, -3), so the drag leaves it where
        // it is.
        Drag(new Vector3(4, 0, 0), new Vector3(5, 1, 0));
        Near(new Vector3(8, -3, 0), box.transform.position);
    }

    [Fact]
    public void SpriteBlinksAtRandomTimesUnderASecond()
    {
        SpriteRenderer star = null;
        Load(() =>
        {
            MainCamera();
            star = Sprite("Star", Vector3.zero).AddComponent<BlinkEffect>().GetComponent<SpriteRenderer>();
        });

        Assert.Equal(0, star.color.a);
        // phases holds the lengths of runs of frames with an unchanged alpha; the first entry
        // counts the run that was already under way.
        var phases = new List<int> { 0 };
        for (int i = 0; i < 300; i++)
        {
            float before = star.color.a;
            Host.Frame();
            Assert.Contains(star.color.a, new[] { 0f, 1f });
            if (star.color.a == before) phases[phases.Count - 1]++;
            else phases.Add(1);
        }
        // Across 300 frames there must be at least 10 changes and no run longer than 31 frames,
        // and more than three distinct run lengths show that the timing varies.
        Assert.InRange(phases.Count, 10, 300);
        Assert.InRange(phases.Max(), 1, 31);
        Assert.True(phases.Distinct().Count() > 3);
    }

    [Fact]
    public void ClockHandTurnsFromItsAngleOneAndAHalfDegreesBackOverThreeSeconds()
    {
        clockMovement clock = null;
        Transform hour = null, minute = null;
        Load(() =>
        {
            MainCamera();
            clock = new GameObject("Clock").AddComponent<clockMovement>();
            hour = Child("Hour", clock.gameObject).transform;
            minute = Child("Minute", clock.gameObject).transform;
            minute.rotation = Quaternion.Euler(0, 0, 90);
        });
        // The minute hand starts at 90 degrees about z, and clockIncrement is called directly
        // rather than through a click.
        float turn = -1.5f;

        // Halfway through, after 1.5 s, the hand is at 89.25; after 3 s it is at 88.5. The hour
        // hand keeps its identity rotation.
        clock.clockIncrement();
        Host.Run(1.5f);
        Assert.Equal(90 + turn / 2, minute.rotation.eulerAngles.z, 0.01f);
        Host.Run(1.5f);
        Assert.Equal(90 + turn, minute.rotation.eulerAngles.z, 0.01f);
        Assert.Equal(Quaternion.identity, hour.rotation);
    }
}
