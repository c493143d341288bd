/*
 * Tests that drive the game's menus, lift, loading screen, room saving and music through a
 * simulated host. Each test registers or loads scenes whose builder callbacks create the objects
 * and store them in fields. It then advances frames or seconds, or presses keys, and checks scene
 * names, UI state, transforms, the save file and console output. The constructor gives each test
 * instance its own temporary data directory and resets the current level, and Dispose deletes that
 * directory. A field is usable only after the builder that sets it has run, and loading a scene
 * again replaces the field with the new object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Rooms, IDisposable
{
    /// <summary>
    /// Set by scene builder callbacks, so after a second load of a scene these point at the newly
    /// built objects, not the earlier ones.
    /// </summary>
    MainMenu1 menu;
    SelectionScene lift;
    Camera camera;
    Slider slider;
    PlacingObjectData shelf;
    Interactable_j cup, stool;

    public SceneTests()
    {
        // xUnit builds a fresh instance per test, so every test writes its save files to its own
        // empty temporary directory.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Several tests assert on lv, so it starts at 0 and no value carries over from an earlier
        // test.
        GameManager.Instance.lv = 0;
    }

    public void Dispose()
    {
        Directory.Delete(Application.persistentDataPath, true);
    }

    static string SaveFile()
    {
        // The name is the scene name that Office loads plus ".dat"; renaming that scene means
        // changing this too.
        return Path.Combine(Application.persistentDataPath, "0.3ConferenceScene.dat");
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static void Key(KeyCode key)
    {
        // The key is pressed and released in separate frames, so the scene sees one whole press.
        Host.PressKey(key);
        Host.Frame();
        Host.ReleaseKey(key);
        Host.Frame();
    }

    /// <summary>
    /// Captures whatever the action writes to Console.Out, and the finally block puts the old
    /// writer back even if the action throws.
    /// </summary>
    static string Output(Action act)
    {
        TextWriter before = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(before);
        }
        return text.ToString();
    }

    static GameObject UiButton(string name, bool enabled = true)
    {
        var go = new GameObject(name);
        go.AddComponent<Button>().enabled = enabled;
        // The Animator is there because the exit-box test checks that the menu turns the button
        // animations off and on again.
        go.AddComponent<Animator>();
        return go;
    }

    static void Buttons(bool enabled, params GameObject[] buttons)
    {
        foreach (GameObject button in buttons) Assert.Equal(enabled, button.GetComponent<Button>().enabled);
    }

    void MainMenu()
    {
        // Index 1 only needs to exist with the right name, because the Play test checks nothing
        // but the active scene name.
        Host.AddScene(1, "Selection", () => { });
        Load(() =>
        {
            MainCamera();
            menu = new GameObject("Menu").AddComponent<MainMenu1>();
            menu.play = UiButton("Play");
            menu.rate = UiButton("Rate");
            // Not stored on the menu, so MenuButtons finds it by name and the name must stay
            // "PrivacyPolicies".
            UiButton("PrivacyPolicies");
            menu.box = new GameObject("ExitBox");
            menu.Policy = new GameObject("Policy");
            menu.CloseBtns = UiButton("Close");
            // These start hidden so the tests can see the menu show them.
            foreach (GameObject hidden in new[] { menu.box, menu.Policy, menu.CloseBtns }) hidden.SetActive(false);
            menu.play.GetComponent<Button>().onClick.AddListener(menu.loadscene);
        }, "MainMenu", 0);
    }

    void MenuButtons(bool enabled)
    {
        Buttons(enabled, menu.play, menu.rate, GameObject.Find("PrivacyPolicies"));
    }

    [Fact]
    public void PlayDisablesTheMenuAndLoadsScene1()
    {
        MainMenu();
        // Clicking disables the buttons at once, but the scene name changes only after the next
        // frame.
        menu.play.GetComponent<Button>().onClick.Invoke();
        MenuButtons(false);
        Host.Frame();
        Assert.Equal("Selection", Scene());
    }

    [Fact]
    public void EscapeOpensTheExitBoxNoClosesItYesQuits()
    {
        MainMenu();
        Key(KeyCode.Escape);
        Assert.True(menu.box.activeSelf);
        MenuButtons(false);
        Assert.False(menu.play.GetComponent<Animator>().enabled || menu.rate.GetComponent<Animator>().enabled);
        menu.Noo();
        Assert.False(menu.box.activeSelf);
        MenuButtons(true);
        Assert.True(menu.play.GetComponent<Animator>().enabled && menu.rate.GetComponent<Animator>().enabled);
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        menu.Yess();
        // The handler is removed before the assert so it doesn't outlive this test.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void PolicyBlocksTheMenuAndEscapeUntilClosedAndRateOpensTheStore()
    {
        MainMenu();
        menu.PrivacyPolicy();
        Assert.True(menu.Policy.activeSelf && menu.CloseBtns.activeSelf);
        MenuButtons(false);
        Key(KeyCode.Escape);
        Assert.False(menu.box.activeSelf);
        menu.CloseBtn();
        Assert.False(menu.Policy.activeSelf || menu.CloseBtns.activeSelf);
        MenuButtons(true);
        Assert.Contains("rate the game", Output(menu.rate_us));
    }

    void Selection()
    {
        // Escape goes to index 0, and the two lift buttons lead to index 2 ("Level1") and index 6
        // ("Level2").
        Host.AddScene(0, "MainMenu", () => { });
        Host.AddScene(2, "Level1", () => { });
        Host.AddScene(6, "Level2", () => { });
        Load(() =>
        {
            camera = Room();
            lift = new GameObject("Selection").AddComponent<SelectionScene>();
            lift.door1 = Sprite("Door1", new Vector3(-0.508f, 0, 0));
            lift.door2 = Sprite("Door2", new Vector3(0.92f, 0, 0));
            lift.Lift = Sprite("Lift", Vector3.zero);
            // Both buttons start disabled, and the test expects them still off at 0.9 s and on by
            // 1.1 s, when door2 has slid from 0.92 to 2.481.
            lift.LiftButton1 = UiButton("Level1", false);
            lift.LiftButton2 = UiButton("Level2", false);
            lift.FillingBar = Sprite("FillingBar", Vector3.zero, 0, 0.5f);
            lift.LoadingBg = new GameObject("LoadingBg");
            lift.LoadingBg.SetActive(false);
        }, "Selection", 1);
    }

    [Fact]
    public void LiftOpensTakesTheChosenLevelUpAndLoadsIt()
    {
        Selection();
        Host.Run(0.9f);
        Buttons(false, lift.LiftButton1, lift.LiftButton2);
        Host.Run(0.2f);
        Buttons(true, lift.LiftButton1, lift.LiftButton2);
        Assert.Equal(2.481f, lift.door2.transform.localPosition.x, 3);

        // Timeline after the press: the doors are shut by 1.55 s, camera and lift have climbed by
        // 4.55 s, loading is shown by 6.55 s, and at 9.15 s the scene is still Selection but
        // Level1 by 9.45 s.
        lift.ButtonForLift(1);
        Assert.Equal(1, GameManager.Instance.lv);
        Assert.False(camera.GetComponent<CameraMovement_j>().enabled);
        Buttons(false, lift.LiftButton1, lift.LiftButton2);
        Host.Run(1.55f);
        Assert.Equal(0.92f, lift.door2.transform.localPosition.x, 3);
        Host.Run(3);
        Assert.Equal(6, camera.transform.position.y, 2);
        Assert.Equal(6.96f, lift.Lift.transform.localPosition.y, 2);
        Host.Run(2);
        Assert.True(lift.LoadingBg.activeSelf);
        Assert.Equal(4, lift.FillingBar.GetComponent<SpriteRenderer>().size.x, 0.15);
        Host.Run(2.6f);
        Assert.Equal("Selection", Scene());
        Host.Run(0.3f);
        Assert.Equal("Level1", Scene());
    }

    [Fact]
    public void EscapeLeavesTheLiftOnlyWhileNothingIsLoading()
    {
        Selection();
        Host.Run(1.1f);
        lift.ButtonForLift(2);
        Host.Run(5);
        // Escape comes 5 s into the lift ride, during loading, so it is ignored and Level2 still
        // arrives.
        Key(KeyCode.Escape);
        Assert.Equal("Selection", Scene());
        Host.Run(5);
        Assert.Equal("Level2", Scene());

        Selection();
        // On a fresh lift with nothing loading, Escape goes back to the main menu.
        Key(KeyCode.Escape);
        Assert.Equal("MainMenu", Scene());
    }

    void Loading(int level)
    {
        // Set before the loading scene starts, because that scene then loads the scene whose index
        // equals lv.
        GameManager.Instance.lv = level;
        Host.AddScene(10, "Loading", () =>
        {
            MainCamera();
            slider = new GameObject("Slider").AddComponent<Slider>();
            new GameObject("Loading").AddComponent<LoadindScene>().slider = slider;
        });
        Host.Load(10);
    }

    [Fact]
    public void LoadingScreenShowsAnAdAndLoadsTheLevelWhileTheSliderFills()
    {
        Host.AddScene(3, "Level3", () => { });
        // The ad counter is static and survives between tests, so it is reset for a known start.
        LoadindScene.currentaddnumber = 0;
        Loading(3);
        // The first frame shows the ad with the slider at 0, and the next frame fills it and
        // switches to Level3.
        Assert.Contains("would show the Admob interstitial", Output(() => Host.Frame()));
        Assert.Equal("Loading", Scene());
        Assert.Equal(0, slider.value);
        Host.Frame();
        Assert.Equal(1, slider.value);
        Assert.Equal("Level3", Scene());
    }

    [Fact]
    public void AdsRotateByLoadCount()
    {
        LoadindScene.currentaddnumber = 0;
        // Level 10 is the Loading scene's own index, so each load starts it again, and 20 frames
        // give the ten ads in the expected sequence.
        Loading(10);
        string log = Output(() =>
        {
            for (int i = 0; i < 20; i++) Host.Frame();
        });
        // Each "would show" line becomes one letter, and any network other than Chartboost or
        // Unity counts as A.
        var shown = log.Split('\n').Where(l => l.Contains("would show")).Select(l => l.Contains("Chartboost") ? 'C' : l.Contains("Unity") ? 'U' : 'A');
        Assert.Equal("AUAUCUAUAC", string.Concat(shown));
    }

    static StateSaverAndLoader Saver(List<Transform> all, params Interactable_j[] items)
    {
        var saver = new GameObject("StateSaver").AddComponent<StateSaverAndLoader>();
        saver.arrayOfAllObjects = all;
        saver.arrayOfObjectStateToSave = items;
        return saver;
    }

    void Office()
    {
        Load(() =>
        {
            camera = Room();
            Ground(-3.5f);
            shelf = Area("Shelf", new Vector3(3, 1, 0), new Vector3(2, 1.5f, 0), new Vector3(4, 1.5f, 0));
            // A cup placed on the shelf is later expected to take this sorting order, 5.
            shelf.sortingOrderOfPlacingObject = 5;
            cup = Item<Interactable_j>("Cup", new Vector3(-3, -3, 0), shelf);
            stool = Item<Interactable_j>("Stool", new Vector3(-6, -3, 0));
            var all = new List<Transform> { shelf.transform, shelf.transform.GetChild(0), shelf.transform.GetChild(1), cup.transform, stool.transform };
            Saver(all, cup, stool);
        }, "0.3ConferenceScene");
    }

    [Fact]
    public void SavedRoomIsRestoredASecondAfterItStartsAgain()
    {
        Office();
        // Dropped near the shelf's second point at (4, 1.5), so after the restore the cup should
        // hang under that point.
        Drag(cup.transform.position, new Vector3(3.7f, 1.3f, 0));
        stool.transform.position = new Vector3(-5, -2, 0);
        stool.isAllowToDrag = false;
        stool.ChangeMySortingOrderAccordingToPlace(7);
        stool.gameObject.SetActive(false);
        camera.transform.position = new Vector3(4, 0, -10);
        StateSaverAndLoader.instance.SaveTheState();
        Assert.True(File.Exists(SaveFile()));

        // A reload builds the room again with fresh objects, and the saved state is applied about
        // a second later.
        Office();
        Host.Run(0.9f);
        // At 0.9 s nothing is restored yet, and by 1.1 s the cup is parented, moved and sorted as
        // saved.
        Assert.Null(cup.transform.parent);
        Host.Run(0.2f);
        Assert.Same(shelf.arrayOfPoints_j[1], cup.transform.parent);
        Near(new Vector3(4, 1.5f, 0), cup.transform.position);
        Assert.Equal(5, cup.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(4, camera.transform.position.x);
        Assert.False(stool.gameObject.activeSelf || stool.isAllowToDrag);
        Near(new Vector3(-5, -2, 0), stool.transform.position);
    }

    [Fact]
    public void SaveFileThatIsNotJsonIsIgnored()
    {
        // A cut-off JSON file, which the load must skip, leaving the cup at its spawn point and
        // the camera at x 0.
        File.WriteAllText(SaveFile(), "{\"CameraX\":4,\"arrayOfStructure\":[");
        Office();
        Host.Run(1.5f);
        Near(new Vector3(-3, -3, 0), cup.transform.position);
        Assert.Equal(0, camera.transform.position.x);
    }

    [Fact]
    public void PreviousButtonSavesTheRoomAndGoesThroughTheLoadingScene()
    {
        Host.AddScene(10, "Loading", () => { });
        Office();
        // Button 1 in this room sets level 2 and writes the save file at once, while the switch to
        // Loading only shows after two frames.
        new GameObject("Back").AddComponent<UniversalDownButton>().Previousbtn(1);
        Assert.Equal(2, GameManager.Instance.lv);
        Assert.True(File.Exists(SaveFile()));
        Host.Frame();
        Assert.Equal("0.3ConferenceScene", Scene());
        Host.Frame();
        Assert.Equal("Loading", Scene());
    }

    /// <summary>
    /// Each row gives a room scene, the button pressed and the level it should set.
    /// </summary>
    [Theory]
    [InlineData("0.2ITofficeRecepetionScene", 1, 5)]
    [InlineData("0.2ITofficeRecepetionScene", 4, 4)]
    [InlineData("0.5MainHallScene", 1, 2)]
    [InlineData("0.6RecepetionScene2", 3, 9)]
    [InlineData("0.8ChangingRoomScene", 2, 9)]
    [InlineData("0.9GymRoomScene", 1, 8)]
    public void PreviousButtonPicksTheLevelByRoomAndButton(string room, int button, int level)
    {
        Load(() =>
        {
            MainCamera();
            // An empty saver is present because Previousbtn saves the room, as the test above
            // shows by the file appearing.
            Saver(new List<Transform>());
        }, room);
        new GameObject("Back").AddComponent<UniversalDownButton>().Previousbtn(button);
        Assert.Equal(level, GameManager.Instance.lv);
    }

    [Fact]
    public void OneBackgroundMusicSurvivesSceneLoads()
    {
        var players = new List<BgSoundController>();
        Action build = () => players.Add(new GameObject("BgSound").AddComponent<BgSoundController>());
        // Both scenes create a music controller on load, so the second load makes a duplicate.
        Host.AddScene(0, "MainMenu", build);
        Host.AddScene(1, "Selection", build);
        Host.Load(0);
        Host.Frame();
        Host.Load(1);
        Host.Frame();
        Assert.True(players[0]);
        // Unity objects test false once destroyed, so this checks that the duplicate was removed
        // while the first controller survived the load and stayed Instance.
        Assert.False(players[1].gameObject);
        Assert.Same(players[0], BgSoundController.Instance);
    }
}
