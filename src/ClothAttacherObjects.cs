/*
 * Handles dropping a folded piece of clothing, which can be placed into an allowed area, swapped
 * with what a character is wearing, or dropped to the nearest ground. InteractedWith first tests
 * colliders overlapping a circle around the object. Only if none of them leads to a return does it
 * cast a ray downward and use the first area or ground it hits. Placement into points uses the
 * inherited FindNearestAvailableChildPointInArea and sorting helpers, and may play the area's
 * animation clip through this object's Animator.
 */
using System;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(BoxCollider2D))]
public class ClothAttacherObjects : Interactable_j
{
    [Header("For Clothes")]
    public Sprite[] arrayOfFoldedTextures;
    /// <summary>
    /// Dress index this item stands for; it picks the folded sprite and is swapped with a
    /// character's dress number.
    /// </summary>
    public int currentIndexHolding;

    private SpriteRenderer mySpriteRenderer;

    void Start()
    {
        base.Start();
        mySpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public override void InteractedWith()
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, mySpriteRenderer.bounds.size.x / 4.0f);

        for (int colIndex = 0; colIndex < cols.Length; colIndex++)
        {
            Collider2D item = cols[colIndex];

            if (item.GetComponent<PlacingObjectData>())
            {
                int count = arrayOfAreasToCollideWith.Length;

                for (int i = 0; i < count; i++)
                {
                    if (item.GetInstanceID() == arrayOfAreasToCollideWith[i].GetInstanceID())
                    {
                        Debug.Log("Object is dragged inside an area");
                        PlacingObjectData _places = item.GetComponent<PlacingObjectData>();

                        if (_places.arrayOfPoints_j.Length != 0)
                        {
                            int index = FindNearestAvailableChildPointInArea(i);
                            // With -1 no point is free, and the return below still runs, so the
                            // item stays where it was dropped.
                            if (index != -1)
                            {
                                Transform _pointFound = _places.arrayOfPoints_j[index];

                                transform.parent = _pointFound;
                                transform.localScale = originalScale;

                                ChangeMySortingOrderAccordingToPlace(_places.sortingOrderOfPlacingObject, "Default");

                                transform.DOMove(_pointFound.position, 0.25f).OnComplete(() => { });

                                // Plays a state named after the area's clip, so the Animator needs
                                // a state with exactly that name.
                                if (_places.clipToPlay_j != null)
                                {
                                    GetComponent<Animator>().Play(_places.clipToPlay_j.name);
                                }
                            }
                        }
                        else
                        {
                            transform.parent = _places.transform;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(_places.sortingOrderOfPlacingObject, "Default");
                        }
                        return;
                    }
                }
            }
            else
            {
                // Checked only for colliders without PlacingObjectData.
                if (item.CompareTag("Character"))
                {
                    var cm = item.GetComponent<CharacterManager_j>();
                    // Swaps the indices: if the character wears 2 and this item holds 5, the
                    // character changes to 5, and this item now holds 2 and shows
                    // arrayOfFoldedTextures[2].
                    var temp = cm.currentDressNumber_j;
                    cm.currentDressNumber_j = currentIndexHolding;
                    currentIndexHolding = temp;
                    cm.ChangeMyDressTo(cm.currentDressNumber_j);
                    mySpriteRenderer.sprite = arrayOfFoldedTextures[currentIndexHolding];
                    GoToGround();
                    return;
                }
                else if (item.CompareTag("Ground"))
                {
                    ChangeMySortingOrder();
                    return;
                }
            }
        }

        // Reached when nothing overlapping ended the drop; with no distance argument the ray has
        // no length limit and goes straight down.
        RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.down * 3);

        foreach (RaycastHit2D item in raycastHit2Ds)
        {
            if (item.collider.GetComponent<PlacingObjectData>())
            {
                int count = arrayOfAreasToCollideWith.Length;

                for (int i = 0; i < count; i++)
                {
                    if (item.collider.GetInstanceID() == arrayOfAreasToCollideWith[i].GetInstanceID())
                    {

                        Debug.Log("We raycasted and get an area with points or nor..");
                        PlacingObjectData _places = item.collider.GetComponent<PlacingObjectData>();

                        if (_places.arrayOfPoints_j.Length != 0)
                        {
                            
                            int indexSmallestChild = FindNearestAvailableChildPointInArea(i);
                            if (indexSmallestChild != -1)
                            {
                                Transform _pointFound = _places.arrayOfPoints_j[indexSmallestChild];

                                transform.parent = _pointFound;
                                transform.localScale = originalScale;

                                ChangeMySortingOrderAccordingToPlace(_places.sortingOrderOfPlacingObject, "Default");

                                transform.DOMove(_pointFound.position, 0.25f).OnComplete(() => { });

                                if (_places.clipToPlay_j != null)
                                {
                                    GetComponent<Animator>().Play(_places.clipToPlay_j.name);
                                }
                            }
                        }
                        else
                        {
                            transform.parent = _places.transform;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(_places.sortingOrderOfPlacingObject, "Default");

                            // Without points, only the Y moves, to the area's transform over 0.5
                            // seconds.
                            transform.DOMove(new Vector3(transform.position.x, item.collider.transform.position.y, 0.0f), 0.5f).OnComplete(() => { });
                        }
                        return;
                    }
                }
            }
            else if (item.collider.CompareTag("Ground"))
            {
                // A ground hit in the overlap loop only re-sorts the item, but this ray hit first
                // moves it down to a ground.
                GoToGround();
                return;
            }
        }
    }

    public void GoToGround()
    {
        // All Ground-tagged objects are searched on each call.
        GameObject[] arrayOfGrounds = GameObject.FindGameObjectsWithTag("Ground");

        float[] distances = new float[arrayOfGrounds.Length];

        for (int i = 0; i < distances.Length; i++)
        {
            distances[i] = Vector3.Distance(transform.position, arrayOfGrounds[i].transform.position);
        }

        float minDist = distances[0];
        int indexSmallestChild = 0;

        // Starts at 1 because index 0 already seeds the minimum.
        for (int i = 1; i < distances.Length; i++)
        {
            if (minDist > distances[i])
            {
                minDist = distances[i];
                indexSmallestChild = i;
            }
        }

        // Only Y is tweened, so the item drops straight down to the nearest ground's height and
        // re-sorts when it lands.
        transform.DOMoveY(arrayOfGrounds[indexSmallestChild].transform.position.y, 0.5f).OnComplete(() =>
        {
            ChangeMySortingOrder();
        });
    }
}
