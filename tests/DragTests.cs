/*
 * Tests for dragging and placing things in a room scene: items, characters, clothes, a tethered
 * item, a locker, a notepad on a blackboard and a pen. Each test builds its scene inside Load
 * using the Rooms helpers (Room, Ground, Area, Item, Sprite). It then feeds pointer input at world
 * positions through Host.Press, MoveTo and Release, following each step with Host.Frame or
 * Host.Run(seconds) before asserting. The assertions check parents, world positions, sorting
 * orders and layers, animator states, and the static CameraMovement_j.stop and
 * ItemDraging_j.selectedItem_j. Drag and Click wrap whole gestures, and Bar, Character, Toggle and
 * Kid build and operate a character bar with three standing points.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DragTests : Rooms
{
    [Fact]
    public void ItemDraggedFromTheFloorTakesTheNearestPointOfTheShelf()
    {
        // These locals start as null because only the Load callback assigns them, and C# needs
        // them definitely assigned before the asserts read them.
        PlacingObjectData shelf = null;
        Interactable_j cup = null;
        Load(() =>
        {
            Room();
            Ground(-3.5f);
            // A shelf area at (3, 1) with two points: index 0 at (2, 1.5) and index 1 at (4, 1.5).
            shelf = Area("Shelf", new Vector3(3, 1, 0), new Vector3(2, 1.5f, 0), new Vector3(4, 1.5f, 0));
            shelf.sortingOrderOfPlacingObject = 5;
            cup = Item<Interactable_j>("Cup", new Vector3(-3, -3, 0), shelf);
        });

        Host.Press(cup.transform.position);
        Host.Frame();
        // While the cup is held it sits on Drag_Layer, camera panning is stopped and the sound
        // manager's last one-shot is the click clip.
        Assert.Equal("Drag_Layer", cup.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.True(CameraMovement_j.stop);
        Assert.Equal("click", SoundManager.instance.GetComponent<AudioSource>().lastOneShot.name);
        // (3.7, 1.3) is 0.36 from point 1 at (4, 1.5) and about 1.71 from point 0 at (2, 1.5), so
        // point 1 is the nearest.
        Host.MoveTo(new Vector3(3.7f, 1.3f, 0));
        Host.Frame();
        Host.Release();
        Host.Run(1);

        // After a second the cup hangs from that point, sits on it, takes the shelf's order 5, and
        // panning is allowed again.
        Assert.Same(shelf.arrayOfPoints_j[1], cup.transform.parent);
        Near(new Vector3(4, 1.5f, 0), cup.transform.position);
        Assert.Equal(5, cup.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(CameraMovement_j.stop);
    }

    [Fact]
    public void ShelfPointsAreTakenOnceThenTheItemGoesHome()
    {
        PlacingObjectData shelf = null;
        Interactable_j[] items = null;
        Load(() =>
        {
            Room();
            shelf = Area("Shelf", new Vector3(3, 1, 0), new Vector3(2, 1.5f, 0), new Vector3(4, 1.5f, 0));
            items = Enumerable.Range(0, 3).Select(i => Item<Interactable_j>("Item" + i, new Vector3(i - 5, -3, 0), shelf)).ToArray();
        });

        // Every item drops at (2.2, 1.3). Point 0 is nearest (about 0.28 away), so the first item
        // takes it, the second gets point 1, and the third finds both taken.
        foreach (Interactable_j item in items) Drag(item.transform.position, new Vector3(2.2f, 1.3f, 0));

        Assert.Same(shelf.arrayOfPoints_j[0], items[0].transform.parent);
        Assert.Same(shelf.arrayOfPoints_j[1], items[1].transform.parent);
        // With no free point the third item is left unparented back at its start, x = 2 - 5 = -3.
        Assert.Null(items[2].transform.parent);
        Near(new Vector3(-3, -3, 0), items[2].transform.position);

        // The spare item is put under a room object at the drop spot before InteractedWith is
        // called directly, and it still comes away with no parent.
        items[2].transform.parent = new GameObject("Room").transform;
        items[2].transform.position = new Vector3(2.2f, 1.3f, 0);
        items[2].InteractedWith();
        Assert.Null(items[2].transform.parent);

        // A press and release on a placed item, then a press on the spare one: the placed item
        // keeps point 1 and the spare is the selected item after 0.2 s.
        Host.Press(items[1].transform.position);
        Host.Frame();
        Host.Release();
        Host.Frame();
        Host.Press(items[2].transform.position);
        Host.Run(0.2f);
        Assert.Same(shelf.arrayOfPoints_j[1], items[1].transform.parent);
        Assert.Same(items[2].gameObject, ItemDraging_j.selectedItem_j);
    }

    [Fact]
    public void AreasResetAdoptOrLowerTheItem()
    {
        PlacingObjectData bin = null, table = null;
        Interactable_j cup = null, plate = null;
        Load(() =>
        {
            Room();
            // The bin has one point and resets whatever touches it, with a Pop clip and an
            // Animator to play it.
            bin = Area("Bin", new Vector3(-3, 1, 0), new Vector3(-3, 1.5f, 0));
            bin.isTouchedObjectReset = true;
            bin.clipToPlay_j = new AnimationClip { name = "Pop" };
            bin.gameObject.AddComponent<Animator>();
            // The table has no points and gives order 7.
            table = Area("Table", new Vector3(3, 1, 0));
            table.sortingOrderOfPlacingObject = 7;
            cup = Item<Interactable_j>("Cup", new Vector3(0, -3, 0), bin, table);
            plate = Item<Interactable_j>("Plate", new Vector3(1, -3, 0), bin, table);
        });

        // Dropping the cup into the bin plays Pop on the bin's Animator and sends the cup back to
        // (0, -3) at unit scale.
        Drag(cup.transform.position, new Vector3(-3, 3, 0));
        Assert.Equal("Pop", bin.GetComponent<Animator>().playingState);
        Assert.Null(cup.transform.parent);
        Near(new Vector3(0, -3, 0), cup.transform.position);
        // Vectors are compared through ToString, which the stub's Vector3 prints with two
        // decimals, so tiny float errors do not fail the check.
        Assert.Equal(Vector3.one.ToString(), cup.transform.localScale.ToString());

        // With no points on the table, the cup is parented to the table itself, stays where it was
        // dropped and takes order 7.
        Drag(cup.transform.position, new Vector3(3.5f, 1.1f, 0));
        Assert.Same(table.transform, cup.transform.parent);
        Near(new Vector3(3.5f, 1.1f, 0), cup.transform.position);
        Assert.Equal(7, cup.GetComponent<SpriteRenderer>().sortingOrder);

        // Dropped at y 3, above the table, the plate keeps x 2.5 and comes down to y 1, the
        // table's own height.
        Drag(plate.transform.position, new Vector3(2.5f, 3, 0));
        Assert.Same(table.transform, plate.transform.parent);
        Near(new Vector3(2.5f, 1, 0), plate.transform.position);
    }

    [Fact]
    public void ItemOnGroundSortsByHeightAndNeighboursKeepingItsGaps()
    {
        Interactable_j book = null;
        Load(() =>
        {
            Room();
            // There are two ground lines, at y -3.5 and y -1.
            Ground(-3.5f);
            Ground(-1);
            Item<Interactable_j>("Lamp", new Vector3(-0.7f, -1, 0)).GetComponent<SpriteRenderer>().sortingOrder = 30;
            book = Item<Interactable_j>("Book", new Vector3(-5, -3, 0));
            book.GetComponent<SpriteRenderer>().sortingOrder = 3;
            // The cover is a child sprite with order 5, two above the book's 3.
            Sprite("Cover", new Vector3(-5, -3, 0), 1, 1, book.transform).GetComponent<SpriteRenderer>().sortingOrder = 5;
        });

        // Dropped at (-1, 0.5), the book lands on the ground line at y -1, the higher of the two
        // below it.
        Drag(book.transform.position, new Vector3(-1, 0.5f, 0));

        Near(new Vector3(-1, -1, 0), book.transform.position);
        // The book gets order 670 and its cover 672, keeping the gap of 2 it had before.
        Assert.Equal(670, book.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(672, book.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal("Default", book.GetComponent<SpriteRenderer>().sortingLayerName);
    }

    [Fact]
    public void ItemHeldAboveTheViewIsClampedAndGoesHomeWhenNothingIsBelow()
    {
        Interactable_j cup = null;
        Load(() =>
        {
            Room();
            cup = Item<Interactable_j>("Cup", new Vector3(-3, -3, 0));
        });

        Host.Press(cup.transform.position);
        Host.Frame();
        // A pointer at y 9 holds the cup at y 5. With no area or ground in this room, the release
        // sends the cup home.
        Host.MoveTo(new Vector3(1, 9, 0));
        Host.Frame();
        Near(new Vector3(1, 5, 0), cup.transform.position);
        Host.Release();
        Host.Run(1);

        Near(new Vector3(-3, -3, 0), cup.transform.position);
    }

    [Fact]
    public void LockedItemCannotBePicked()
    {
        Interactable_j cup = null;
        Load(() =>
        {
            Room();
            cup = Item<Interactable_j>("Cup", new Vector3(-3, -3, 0));
            cup.isAllowToDrag = false;
        });

        Host.Press(cup.transform.position);
        Host.Frame();

        // Pressing a locked item selects nothing and leaves camera panning on.
        Assert.Null(ItemDraging_j.selectedItem_j);
        Assert.False(CameraMovement_j.stop);
    }

    [Fact]
    public void AreaOrderFollowsItsReferenceUnlessManual()
    {
        PlacingObjectData shelf = null;
        SpriteRenderer wall = null;
        Load(() =>
        {
            // The wall is the shelf's reference, with order 4, and the shelf is in automatic mode.
            wall = Sprite("Wall", Vector3.zero).GetComponent<SpriteRenderer>();
            wall.sortingOrder = 4;
            shelf = Area("Shelf", Vector3.zero);
            shelf.isManualMode = false;
            shelf.objectForReference_SP = wall;
        });
        // In automatic mode the area's order is its reference's order plus one: 4 gives 5, and
        // after a frame 9 gives 10.
        Assert.Equal(5, shelf.sortingOrderOfPlacingObject);

        wall.sortingOrder = 9;
        Host.Frame();
        Assert.Equal(10, shelf.sortingOrderOfPlacingObject);

        // Manual mode stops the area following its reference: the wall drops to 1 but the area
        // stays at 10.
        shelf.isManualMode = true;
        wall.sortingOrder = 1;
        Host.Frame();
        Assert.Equal(10, shelf.sortingOrderOfPlacingObject);
    }

    [Fact]
    public void DragOnTheScenePansTheCameraWithinTheBackground()
    {
        Camera camera = null;
        Interactable_j cup = null;
        Load(() =>
        {
            camera = Room();
            cup = Item<Interactable_j>("Cup", new Vector3(-3, -3, 0));
        });

        // The camera moves opposite to the drag by the same amount: a drag of -5 in x puts it at x
        // 5, with z staying at -10.
        Drag(new Vector3(0, 0, 0), new Vector3(-5, 0, 0));
        Near(new Vector3(5, 0, -10), camera.transform.position);

        // Another 5 the same way would reach x 10 but stops at 15 - 5 * 16/9, about 6.11.
        Drag(new Vector3(5, 0, 0), new Vector3(0, 0, 0));
        Near(new Vector3(15 - 5 * 16f / 9, 0, -10), camera.transform.position);

        // A drag that starts on the cup moves the cup, not the camera.
        Drag(cup.transform.position, cup.transform.position + new Vector3(4, 0, 0));
        Near(new Vector3(15 - 5 * 16f / 9, 0, -10), camera.transform.position);
    }

    /// <summary>
    /// Builds a panel carrying a Button and a 30 by 2 bar sprite at (0, -6) with a BarController_j.
    /// It adds three standing points under the bar at x -2, 0 and 2, and gives the first
    /// `characters` of them a kid, so any count above 3 still gives three kids.
    /// </summary>
    static BarController_j Bar(int characters)
    {
        var panel = new GameObject("CharacterPanel");
        panel.AddComponent<Button>();
        GameObject bar = Sprite("Bar", new Vector3(0, -6, 0), 30, 2);
        var controller = bar.AddComponent<BarController_j>();
        controller.characterPanelTransform_j = panel.transform;
        controller.arrayOfStandingPoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            Transform point = new GameObject("Stand" + i).transform;
            point.parent = bar.transform;
            point.position = new Vector3(i * 2 - 2, -6, 0);
            controller.arrayOfStandingPoints[i] = point;
            if (i < characters) Character("Kid" + i, point);
        }
        return controller;
    }

    /// <summary>
    /// Makes a 1 by 2 sprite under the point, tagged Character, and adds a BoxCollider2D and then a
    /// CharacterManager_j.
    /// </summary>
    static CharacterManager_j Character(string name, Transform point)
    {
        GameObject kid = Sprite(name, point.position, 1, 2, point);
        kid.tag = "Character";
        kid.AddComponent<BoxCollider2D>();
        return kid.AddComponent<CharacterManager_j>();
    }

    /// <summary>
    /// Clicks the panel button by invoking its onClick directly, with one second of run time before
    /// and after.
    /// </summary>
    static void Toggle(BarController_j bar)
    {
        Host.Run(1);
        bar.characterPanelTransform_j.GetComponent<Button>().onClick.Invoke();
        Host.Run(1);
    }

    /// <summary>
    /// Reads the character under a standing point; GetChild(0) throws if the point is empty.
    /// </summary>
    static CharacterManager_j Kid(BarController_j bar, int point)
    {
        return bar.arrayOfStandingPoints[point].GetChild(0).GetComponent<CharacterManager_j>();
    }

    [Fact]
    public void PanelButtonOpensAndClosesTheCharacterBar()
    {
        BarController_j bar = null;
        Camera camera = null;
        Load(() =>
        {
            camera = Room();
            bar = Bar(2);
        });
        // After a second with the panel closed, the bar is inactive.
        Host.Run(1);
        Assert.False(bar.gameObject.activeSelf);

        Toggle(bar);
        Assert.True(bar.isCharacterPanelOpen);
        // Opening lifts the bar from y -6 to -4 and the camera from y 0 to -2. It shows the kids
        // at quarter scale, lets them be dragged and puts them on Character_Layer.
        Near(new Vector3(0, -4, 0), bar.transform.position);
        Near(new Vector3(0, -2, -10), camera.transform.position);
        Near(new Vector3(0.25f, 0.25f, 0.25f), Kid(bar, 1).transform.localScale);
        Assert.True(Kid(bar, 1).isAllowToDrag);
        Assert.Equal("Character_Layer", Kid(bar, 1).GetComponent<SpriteRenderer>().sortingLayerName);

        Toggle(bar);
        // Closing hides the bar, locks the kids, shrinks them to zero scale and brings the camera
        // back to y 0.
        Assert.False(bar.gameObject.activeSelf);
        Assert.False(Kid(bar, 1).isAllowToDrag);
        Assert.Equal(Vector3.zero.ToString(), Kid(bar, 1).transform.localScale.ToString());
        Near(new Vector3(0, 0, -10), camera.transform.position);
    }

    [Fact]
    public void DraggingTheBarScrollsItWithinItsClamp()
    {
        BarController_j bar = null;
        Load(() =>
        {
            Room();
            bar = Bar(0);
        });
        Toggle(bar);

        // A drag of -2 in x on the open bar moves it from x 0 to -2.
        Drag(new Vector3(5, -4, 0), new Vector3(3, -4, 0));
        Near(new Vector3(-2, -4, 0), bar.transform.position);
        // A further -16 would reach -18 but stops at -15 + 5 * 16/9, about -6.11.
        Drag(new Vector3(3, -4, 0), new Vector3(-13, -4, 0));
        Near(new Vector3(-15 + 5 * 16f / 9, -4, 0), bar.transform.position);
    }

    [Fact]
    public void CharacterDraggedOverTheBarShiftsTheOthersAndTakesAFreePoint()
    {
        BarController_j bar = null;
        Load(() =>
        {
            Room();
            bar = Bar(2);
        });
        Toggle(bar);
        // With the bar open at y -4 the points sit at x -2, 0 and 2, with the first kid on point 0
        // and the second on point 1.
        CharacterManager_j first = Kid(bar, 0), second = Kid(bar, 1);

        Host.Press(first.transform.position);
        Host.Frame();
        // Carried past x 0, where the second kid stands, the first kid pushes the second into the
        // free point 0 while still being held.
        Host.MoveTo(new Vector3(-0.2f, -4, 0));
        Host.Frame();
        Host.MoveTo(new Vector3(0.1f, -4, 0));
        Host.Frame();
        Assert.Same(bar.arrayOfStandingPoints[0], second.transform.parent);
        Host.Release();
        Host.Run(1);

        // On release the first kid settles into point 1, and both kids end up on their points.
        Assert.Same(bar.arrayOfStandingPoints[1], first.transform.parent);
        Near(bar.arrayOfStandingPoints[1].position, first.transform.position);
        Near(bar.arrayOfStandingPoints[0].position, second.transform.position);
        Assert.Null(ItemDraging_j.selectedItem_j);
    }

    [Fact]
    public void CharacterTakesAnAreaPointAndItsClipElseGoesBackToTheBar()
    {
        BarController_j bar = null;
        PlacingObjectData bed = null;
        Load(() =>
        {
            Room();
            // The bed area has one point, at (3, 1.5), and a Sleep clip.
            bed = Area("Bed", new Vector3(3, 1, 0), new Vector3(3, 1.5f, 0));
            bed.clipToPlay_j = new AnimationClip { name = "Sleep" };
            bar = Bar(2);
            foreach (Transform point in bar.arrayOfStandingPoints.Take(2))
            {
                CharacterManager_j kid = point.GetChild(0).GetComponent<CharacterManager_j>();
                // Both kids may land in the bed's collider, and each carries an Animator with Idle
                // and Walk clips.
                kid.arrayOfAreasToCollideWith = new Collider2D[] { bed.GetComponent<Collider2D>() };
                kid.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Idle" }, new AnimationClip { name = "Walk" } } };
            }
        });
        Toggle(bar);
        CharacterManager_j first = Kid(bar, 0), second = Kid(bar, 1);

        // Dropped inside the bed, the first kid takes the bed's only point and its Animator plays
        // Sleep.
        Drag(first.transform.position, new Vector3(3, 1.1f, 0));
        Assert.Same(bed.arrayOfPoints_j[0], first.transform.parent);
        Assert.Equal("Sleep", first.GetComponent<Animator>().playingState);

        // Dropped away from the bed, the second kid goes back to the bar at point 0, which the
        // first kid left, on Character_Layer.
        Drag(second.transform.position, new Vector3(-3, 2, 0));
        Assert.Same(bar.arrayOfStandingPoints[0], second.transform.parent);
        Assert.Equal("Character_Layer", second.GetComponent<SpriteRenderer>().sortingLayerName);
    }

    [Fact]
    public void CharacterFindsItsHandsAndWearsOneDress()
    {
        CharacterManager_j kid = null;
        Load(() =>
        {
            kid = Character("Kid", new GameObject("Stand").transform);
            kid.AutoGetParts_j = true;
            // Arms named LeftArm_3 and RightArm_3, each with a Hand child, become the kid's
            // children 0 and 1.
            foreach (string arm in new[] { "LeftArm_3", "RightArm_3" }) new GameObject("Hand").transform.parent = Sprite(arm, Vector3.zero, 1, 1, kid.transform).transform;
            // Only Dress1 stays active, so the kid's current dress number reads 1.
            kid.arrayOfDress = new[] { new GameObject("Dress0"), new GameObject("Dress1"), new GameObject("Dress2") };
            kid.arrayOfDress[0].SetActive(false);
            kid.arrayOfDress[2].SetActive(false);
        });

        Assert.Equal(new[] { "Hand", "Hand" }, kid.arrayOfHands_j.Select(h => h.name));
        // Hand 1 is the hand under the second arm.
        Assert.Same(kid.transform.GetChild(1).GetChild(0), kid.arrayOfHands_j[1]);
        Assert.Equal(1, kid.currentDressNumber_j);

        // ChangeMyDressTo(2) leaves only dress 2 active.
        kid.ChangeMyDressTo(2);
        Assert.Equal(new[] { false, false, true }, kid.arrayOfDress.Select(d => d.activeSelf));
    }

    [Fact]
    public void ClothDroppedOnACharacterSwapsDressesAndFalls()
    {
        CharacterManager_j kid = null;
        ClothAttacherObjects shirt = null;
        Load(() =>
        {
            Room();
            Ground(-3.5f);
            kid = Character("Kid", new GameObject("Stand").transform);
            kid.arrayOfDress = new[] { new GameObject("Dress0"), new GameObject("Dress1") };
            kid.arrayOfDress[1].SetActive(false);
            shirt = Item<ClothAttacherObjects>("Shirt", new Vector3(-5, -3, 0));
            shirt.arrayOfFoldedTextures = new[] { new Sprite { name = "Folded0" }, new Sprite { name = "Folded1" } };
            // The shirt holds dress 1 while the kid wears dress 0.
            shirt.currentIndexHolding = 1;
        });

        // Dropped on the kid, the shirt switches the kid to dress 1 and shows Folded0 for the
        // dress the kid had on. It then falls to the ground at y -3.5, keeping x 0.2.
        Drag(shirt.transform.position, new Vector3(0.2f, 0.3f, 0));

        Assert.Equal(1, kid.currentDressNumber_j);
        Assert.Equal(new[] { false, true }, kid.arrayOfDress.Select(d => d.activeSelf));
        Assert.Equal("Folded0", shirt.GetComponent<SpriteRenderer>().sprite.name);
        Near(new Vector3(0.2f, -3.5f, 0), shirt.transform.position);
    }

    [Fact]
    public void ClothTakesThePointOfTheAreaItIsDroppedIn()
    {
        PlacingObjectData hook = null, peg = null;
        ClothAttacherObjects shirt = null;
        Load(() =>
        {
            Room();
            hook = Area("Hook", new Vector3(-4, 1, 0), new Vector3(-4, 1.5f, 0));
            peg = Area("Peg", new Vector3(4, 1, 0), new Vector3(3.5f, 1.5f, 0), new Vector3(4.5f, 1.5f, 0));
            shirt = Item<ClothAttacherObjects>("Shirt", new Vector3(-5, -3, 0), hook, peg);
        });

        // (4.2, 1.1) is 0.5 from the peg's point 1 at (4.5, 1.5) and about 0.81 from point 0 at
        // (3.5, 1.5).
        Drag(shirt.transform.position, new Vector3(4.2f, 1.1f, 0));

        Assert.Same(peg.arrayOfPoints_j[1], shirt.transform.parent);
    }

    [Fact]
    public void TetheredItemDrawsItsThreadToItsEndAndTakesAnAreaPoint()
    {
        PlacingObjectData hook = null, peg = null;
        AttacherObjects kite = null;
        Material material = new Material();
        Load(() =>
        {
            Room();
            hook = Area("Hook", new Vector3(-4, 1, 0), new Vector3(-4, 1.5f, 0));
            peg = Area("Peg", new Vector3(4, 1, 0), new Vector3(3.5f, 1.5f, 0), new Vector3(4.5f, 1.5f, 0));
            kite = Item<AttacherObjects>("Kite", new Vector3(-2, -3, 0), hook, peg);
            // The post is at the origin, and the tail is a child of the kite 0.4 below it.
            kite.startingStaticPoint = new GameObject("Post").transform;
            kite.endingMovingPoint = new GameObject("Tail").transform;
            kite.endingMovingPoint.parent = kite.transform;
            kite.endingMovingPoint.position = new Vector3(-2, -3.4f, 0);
            var thread = new GameObject("Thread") { tag = "Thread" };
            var knots = thread.AddComponent<ThreadRenderer>();
            knots.arrayOfThreadPoints = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                knots.arrayOfThreadPoints[i] = new GameObject("Knot").transform;
                knots.arrayOfThreadPoints[i].parent = thread.transform;
            }
            // The thread template stays inactive. FindGameObjectsWithTag, which in the stub skips
            // inactive objects, therefore finds only an active Thread.
            thread.SetActive(false);
            kite.ThreadPrefab = thread;
            kite.threadMaterial = material;
            kite.threadColor = Color.red;
            kite.threadWidth = 0.05f;
        });
        // Exactly one active Thread exists after load. Its LineRenderer holds the kite's material,
        // red at gradient key 1 and width 0.05.
        ThreadRenderer spawned = GameObject.FindGameObjectsWithTag("Thread").Single().GetComponent<ThreadRenderer>();
        LineRenderer line = spawned.GetComponent<LineRenderer>();
        Assert.Same(material, line.material);
        // Color has no equality operator in the stub, so Assert.Equal compares the struct's fields
        // exactly.
        Assert.Equal(Color.red, line.colorGradient.colorKeys[1].color);
        Assert.Equal(0.05f, line.startWidth);

        Drag(kite.transform.position, new Vector3(4.2f, 1.1f, 0));

        Assert.Same(peg.arrayOfPoints_j[1], kite.transform.parent);
        Transform[] points = spawned.arrayOfThreadPoints;
        // The first knot stays on the post at the origin, and the last sits on the tail at (4.5,
        // 1.5 - 0.4).
        Near(Vector3.zero, points[0].position);
        Near(new Vector3(4.5f, 1.1f, 0), points[2].position);
        // The line's positions match the knots, compared as two-decimal strings.
        Assert.Equal(points.Select(p => p.position.ToString()), Enumerable.Range(0, 3).Select(i => line.GetPosition(i).ToString()));

        // A drop with no area under it sends the kite home to (-2, -3) with no parent.
        Drag(kite.transform.position, new Vector3(0, 4, 0));
        Assert.Null(kite.transform.parent);
        Near(new Vector3(-2, -3, 0), kite.transform.position);

        // Disabling and re-enabling the kite and running a frame must not leave a second Thread.
        kite.enabled = false;
        kite.enabled = true;
        Host.Frame();
        Assert.Single(GameObject.FindGameObjectsWithTag("Thread"));
    }

    [Fact]
    public void LockerOpensThenUnlocksAndLocksAtOnceWhenClosed()
    {
        LockerObject_j locker = null;
        PlacingObjectData shelf = null;
        Interactable_j cup = null;
        Load(() =>
        {
            Room();
            // The cup is put under the shelf directly, inside the locker's area.
            shelf = Area("Shelf", new Vector3(3, 1, 0));
            cup = Item<Interactable_j>("Cup", new Vector3(3, 1.3f, 0));
            cup.transform.parent = shelf.transform;
            GameObject door = Sprite("Door", new Vector3(-3, 0, 0), 2, 3);
            door.AddComponent<BoxCollider2D>();
            locker = door.AddComponent<LockerObject_j>();
            locker.rotationAngleY_j = 90;
            locker.arrayOfAreaUnderConsidration = new Collider2D[] { shelf.GetComponent<Collider2D>() };
        });
        // While the locker is shut, the cup in its area cannot be dragged and the area's collider
        // is off.
        Assert.False(cup.isAllowToDrag);
        Assert.False(shelf.GetComponent<Collider2D>().enabled);

        Click(new Vector3(-3, 0, 0));
        // After 0.5 s the door is still opening. By 1.1 s the cup is unlocked, the area's collider
        // is on and the door's y angle is 90, checked to one decimal place.
        Host.Run(0.5f);
        Assert.False(cup.isAllowToDrag);
        Host.Run(0.6f);
        Assert.True(cup.isAllowToDrag);
        Assert.True(shelf.GetComponent<Collider2D>().enabled);
        Assert.Equal(90, locker.transform.rotation.eulerAngles.y, 1);

        // A click while the door is open locks the cup and turns the area's collider off at once,
        // before the door has turned back.
        Click(new Vector3(-3, 0, 0));
        Assert.False(cup.isAllowToDrag);
        Assert.False(shelf.GetComponent<Collider2D>().enabled);
        Host.Run(1);
        // A second later the door is back at 0 and panning is allowed.
        Assert.Equal(0, locker.transform.rotation.eulerAngles.y, 1);
        Assert.False(CameraMovement_j.stop);

        // Two clicks with no run between them leave the locker closed and the cup locked.
        Click(new Vector3(-3, 0, 0));
        Click(new Vector3(-3, 0, 0));
        Host.Run(1);
        Assert.False(cup.isAllowToDrag);
        Assert.Equal(0, locker.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void NotepadFollowsThePointerWithinTheBlackboard()
    {
        GameObject pad = null;
        Load(() =>
        {
            Room();
            GameObject board = Sprite("Board", Vector3.zero, 6, 4);
            // The board is 6 by 4 at the origin and picks up its children itself.
            board.AddComponent<BlackBoardObject_j>().getAutoChilds = true;
            pad = Sprite("Pad", new Vector3(1, 1, 0), 1, 1, board.transform);
        });

        // The press lands 0.2 right of the pad's centre. Moving the pointer to (0.2, 0) puts the
        // pad at (0, 0), so the grab offset is kept.
        Host.Press(new Vector3(1.2f, 1, 0));
        Host.Frame();
        Host.MoveTo(new Vector3(0.2f, 0, 0));
        Host.Frame();
        Near(new Vector3(0, 0, 0), pad.transform.position);
        Assert.True(CameraMovement_j.stop);
        // Far outside the board, the pad stops at (2.7, 1.7), inside it.
        Host.MoveTo(new Vector3(9, 9, 0));
        Host.Frame();
        Near(new Vector3(2.7f, 1.7f, 0), pad.transform.position);
        Host.Release();
        Host.Frame();
        // Releasing the pad turns panning back on.
        Assert.False(CameraMovement_j.stop);
    }

    [Fact]
    public void PenTipOverTheStickyPadDrawsARedLineEachStrokeAboveTheLast()
    {
        GameObject sticky = null;
        Interactable_j pen = null;
        Load(() =>
        {
            Room();
            sticky = Sprite("Sticky", Vector3.zero, 4, 3);
            // The dot template carries a LineRenderer.
            var dot = new GameObject("Dot");
            dot.AddComponent<LineRenderer>();
            pen = Item<Interactable_j>("Pen", new Vector3(5, 0, 0));
            pen.tag = "pen";
            Transform tip = new GameObject("Tip").transform;
            tip.parent = pen.transform;
            // The tip sits 0.5 below the pen's centre.
            tip.position = new Vector3(5, -0.5f, 0);
            var dots = new GameObject("DotManager").AddComponent<DotManager>();
            dots.dot = dot;
            dots.stickypad = sticky.AddComponent<BoxCollider2D>();
            dots.pointerToPoint = tip;
        });

        // The pen is pressed, then moved so that the tip, 0.5 below the pointer, crosses (0, 0)
        // and then (1, 0) over the pad.
        Host.Press(new Vector3(5, 0, 0));
        Host.Frame();
        Host.MoveTo(new Vector3(0, 0.5f, 0));
        Host.Frame();
        Host.MoveTo(new Vector3(1, 0.5f, 0));
        Host.Frame();
        Host.Release();
        Host.Run(1);

        // The stroke is a LineRenderer child of the pad with a red material and three positions
        // running from (0, 0) to (1, 0).
        LineRenderer first = sticky.transform.GetChild(0).GetComponent<LineRenderer>();
        Assert.Equal(Color.red, first.material.color);
        Assert.Equal(3, first.positionCount);
        Near(Vector3.zero, first.GetPosition(0));
        Near(new Vector3(1, 0, 0), first.GetPosition(2));

        Drag(pen.transform.position, new Vector3(-1, 0.5f, 0));
        // The second stroke's line sorts one above the first.
        Assert.Equal(first.sortingOrder + 1, sticky.transform.GetChild(1).GetComponent<LineRenderer>().sortingOrder);
    }
}
