/*
 * Provides the base every test class derives from. Its constructor clears Host and the static
 * flags before each test. Its builders create cameras, sprites, ground, placing areas and items,
 * and its input helpers wrap Host's press, move, release and frame calls into clicks and drags.
 * Parallel runs are disabled for the whole assembly because Host and those flags are static and
 * shared.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the scene parts that the tests share, in code as a scene's builder would, and drives
// frames and the pointer through the engine stand-in.
public abstract class Rooms
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test and wipes any
    /// state the previous test left behind.
    /// </summary>
    protected Rooms()
    {
        Host.Reset();
        CameraMovement_j.stop = false;
        ItemDraging_j.selectedItem_j = null;
    }

    /// <summary>
    /// The build callback runs only when Host loads the scene. One frame follows, so the test
    /// starts after the scene's first frame.
    /// </summary>
    protected static void Load(Action build, string name = "Room", int index = 2)
    {
        Host.AddScene(index, name, build);
        Host.Load(index);
        Host.Frame();
    }

    protected static Camera MainCamera()
    {
        // The MainCamera tag makes this the main camera, and z -10 keeps it in front of sprites at
        // z 0.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return camera.AddComponent<Camera>();
    }

    // A camera with CameraMovement_j over a 30 by 10 background, ItemDraging_j and a SoundManager.
    protected static Camera Room()
    {
        Camera camera = MainCamera();
        // The camera is bounded by a 30 by 10 background centred at the origin.
        camera.gameObject.AddComponent<CameraMovement_j>().bgTransform_j = Sprite("Background", Vector3.zero, 30, 10).transform;
        // Dragging only considers objects on the DragableObjects layer.
        camera.gameObject.AddComponent<ItemDraging_j>().interactableLayer = LayerMask.GetMask("DragableObjects");
        new GameObject("SoundManager").AddComponent<SoundManager>().buttonClick = new AudioClip { name = "click" };
        return camera;
    }

    protected static GameObject Sprite(string name, Vector3 position, float width = 1, float height = 1, Transform parent = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so position is read as world space.
        go.transform.parent = parent;
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
        return go;
    }

    protected static GameObject Ground(float y)
    {
        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.transform.position = new Vector3(0, y, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(30, 1);
        return ground;
    }

    protected static PlacingObjectData Area(string name, Vector3 position, params Vector3[] points)
    {
        // Each area is a 3 by 0.4 strip with a collider, and every point becomes a Point child
        // placed at that world position.
        GameObject area = Sprite(name, position, 3, 0.4f);
        area.AddComponent<BoxCollider2D>();
        foreach (Vector3 point in points)
        {
            Transform child = new GameObject("Point").transform;
            child.parent = area.transform;
            child.position = point;
        }
        var data = area.AddComponent<PlacingObjectData>();
        data.isAutoGet = true;
        data.isManualMode = true;
        return data;
    }

    protected static T Item<T>(string name, Vector3 position, params PlacingObjectData[] areas) where T : Interactable_j
    {
        GameObject item = Sprite(name, position, 0.8f, 0.8f);
        item.AddComponent<BoxCollider2D>();
        var interactable = item.AddComponent<T>();
        // Each area is handed over as its BoxCollider2D, the collider the item is checked against.
        interactable.arrayOfAreasToCollideWith = areas.Select(a => (Collider2D)a.GetComponent<BoxCollider2D>()).ToArray();
        return interactable;
    }

    /// <summary>
    /// Drag runs a frame after the press and after the move, then runs settle seconds (default 1)
    /// after the release so that any motion can finish. Click does not wait after releasing.
    /// </summary>
    protected static void Drag(Vector3 from, Vector3 to, float settle = 1)
    {
        Host.Press(from);
        Host.Frame();
        Host.MoveTo(to);
        Host.Frame();
        Host.Release();
        Host.Run(settle);
    }

    protected static void Click(Vector3 at)
    {
        Host.Press(at);
        Host.Frame();
        Host.Release();
        Host.Frame();
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal when they lie within 0.01 units of each other, and the message
        // shows both values.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
    }
}
