using UnityEngine;
using Xunit;

public class DragTests : Rooms
{
    [Fact]
    public void ItemDraggedFromTheFloorTakesTheNearestPointOfTheShelf()
    {
        PlacingObjectData shelf = null;
        Interactable_j cup = null;
        Load(() =>
        {
            Room();
            Ground(-3.5f);
            shelf = Area("Shelf", new Vector3(3, 1, 0), new Vector3(2, 1.5f, 0), new Vector3(4, 1.5f, 0));
            shelf.sortingOrderOfPlacingObject = 5;
            cup = Item<Interactable_j>("Cup", new Vector3(-3, -3, 0), shelf);
        });

        Host.Press(cup.transform.position);
        Host.Frame();
        Assert.Equal("Drag_Layer", cup.GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.True(CameraMovement_j.stop);
        Assert.Equal("click", SoundManager.instance.GetComponent<AudioSource>().lastOneShot.name);
        Host.MoveTo(new Vector3(3.7f, 1.3f, 0));
        Host.Frame();
        Host.Release();
        Host.Run(1);

        Assert.Same(shelf.arrayOfPoints_j[1], cup.transform.parent);
        Near(new Vector3(4, 1.5f, 0), cup.transform.position);
        Assert.Equal(5, cup.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(CameraMovement_j.stop);
    }
}
