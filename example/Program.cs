// Plays the engine's part for one small room: registers a scene built in code, loads it and runs
// frames with mouse input through the stand-in in stubs/. All placing is done by the scripts in
// src/.
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    static Interactable_j cup, book;

    public static void Main()
    {
        Host.AddScene(2, "Room", BuildRoom);
        Host.Load(2);
        Host.Frame();
        Show("before");

        Drag(cup.transform.position, new Vector3(3.7f, 1.3f, 0));
        Drag(book.transform.position, new Vector3(-1, 0, 0));
        Show("after");
    }

    static void BuildRoom()
    {
        var background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().size = new Vector2(30, 10);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement_j>().bgTransform_j = background.transform;
        camera.AddComponent<ItemDraging_j>().interactableLayer = LayerMask.GetMask("DragableObjects");

        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("SoundManager").AddComponent<SoundManager>().buttonClick = new AudioClip { name = "click" };

        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.transform.position = new Vector3(0, -3.5f, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(30, 1);

        var shelf = new GameObject("Shelf");
        shelf.transform.position = new Vector3(3, 1, 0);
        shelf.AddComponent<SpriteRenderer>().size = new Vector2(3, 0.4f);
        var shelfCollider = shelf.AddComponent<BoxCollider2D>();
        var shelfData = shelf.AddComponent<PlacingObjectData>();
        shelfData.isAutoGet = true;
        shelfData.isManualMode = true;
        shelfData.sortingOrderOfPlacingObject = 5;
        for (int i = 0; i < 2; i++)
        {
            var point = new GameObject("Point" + (i + 1));
            point.transform.parent = shelf.transform;
            point.transform.localPosition = new Vector3(i * 2 - 1, 0.5f, 0);
        }

        cup = Item("Cup", new Vector3(-3, -3, 0), shelfCollider);
        book = Item("Book", new Vector3(-5, -3, 0), shelfCollider);
    }

    static Interactable_j Item(string name, Vector3 position, Collider2D shelf)
    {
        var item = new GameObject(name);
        item.transform.position = position;
        item.AddComponent<SpriteRenderer>().size = new Vector2(0.8f, 0.8f);
        item.AddComponent<BoxCollider2D>();
        var interactable = item.AddComponent<Interactable_j>();
        interactable.arrayOfAreasToCollideWith = new Collider2D[] { shelf };
        return interactable;
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        Host.Press(from);
        Host.Frame();
        for (int i = 1; i <= 5; i++)
        {
            Host.MoveTo(Vector3.Lerp(from, to, i / 5f));
            Host.Frame();
        }
        Host.Release();
        Host.Run(1);
    }

    static void Show(string when)
    {
        foreach (Interactable_j item in new[] { cup, book })
        {
            string parent = item.transform.parent == null ? "none" : item.transform.parent.name;
            Debug.Log(when + ": " + item.name + " parent " + parent + ", position " + item.transform.position + ", sorting order " + item.GetComponent<SpriteRenderer>().sortingOrder);
        }
    }
}
