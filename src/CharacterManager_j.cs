/*
 * Places a dropped character through the Interactable_j override InteractedWith. It first checks
 * colliders within 0.15 units of the pivot, then colliders on a downward ray. In either pass, a
 * collider that has PlacingObjectData and appears in arrayOfAreasToCollideWith becomes the parent.
 * The character goes to the nearest free point with a sound and an optional animation, or onto the
 * area itself. A Ground-tagged hit ends the search, and if nothing decides, the character returns
 * to a standing point. It also tracks which dress object is active.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterManager_j : Interactable_j
{
    [HeaderAttribute("For Auto Get Parts")]
    public bool AutoGetParts_j;

    [HeaderAttribute("For Dresses")]
    public GameObject[] arrayOfDress = new GameObject[0];
    [HideInInspector]
    public int currentDressNumber_j;

    [Space(10)]
    public Transform[] arrayOfHands_j = new Transform[2];              //0->LeftArm,1->RightArm

    void Start()
    {
        // Interactable_j's Start runs before the hands and the active dress are read.
        base.Start();

        //auto take all child neccessory
        if (AutoGetParts_j)
        {
            // This overload searches this object and all active descendants; the hand is the first
            // child of each named arm, and if a name occurs twice the later match replaces the
            // earlier.
            Transform[] childs = gameObject.GetComponentsInChildren<Transform>();

            for (int i = 0; i < childs.Length; i++)
            {
                if (childs[i].name == "LeftArm_3")
                {
                    arrayOfHands_j[0] = childs[i].GetChild(0);
                }
                else if (childs[i].name == "RightArm_3")
                {
                    arrayOfHands_j[1] = childs[i].GetChild(0);
                }
            }
        }

        GetActiveDressNumber();
    }


    public override void InteractedWith()
    {
        // Colliders are checked in the order returned, and the first one that decides ends the
        // method, so a Ground collider listed before an area wins.
        Collider2D[] arrayOfCollides = Physics2D.OverlapCircleAll(transform.position, 0.15f);

        for (int j = 0; j < arrayOfCollides.Length; j++)
        {
            if (arrayOfCollides[j].GetComponent<PlacingObjectData>())
            {
                for (int i = 0, length = arrayOfAreasToCollideWith.Length; i < length; i++)
                {
                    // Instance IDs are compared, so only areas listed on this character are
                    // accepted, even if other colliders carry PlacingObjectData.
                    if (arrayOfCollides[j].GetInstanceID() == arrayOfAreasToCollideWith[i].GetInstanceID())        //check whether collider has same id or not
                    {
                        Debug.Log("Object is dragged inside an area");

                        PlacingObjectData placingObjectRelatedArea = arrayOfCollides[j].GetComponent<PlacingObjectData>();                  //get data of placing object;


                        if (placingObjectRelatedArea.arrayOfPoints_j.Length != 0)
                        {
                            // A result of -1 means no free point; continue moves to the next
                            // listed area for the same collider, not to the next collider.
                            int childIndex = FindNearestAvailableChildPointInArea(i);

                            if (childIndex == -1)
                            {
                                continue;
                            }

                            PlayARandomPlaceOrItemSound(placingObjectRelatedArea.arrayOfObjectPlacedSounds);

                            Transform targettedPoint = placingObjectRelatedArea.arrayOfPoints_j[childIndex];

                            // The character is reparented and its scale restored before the 0.25 s
                            // tween moves it to the point's world position.
                            transform.parent = targettedPoint;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(placingObjectRelatedArea.sortingOrderOfPlacingObject);

                            transform.DOMove(targettedPoint.position, 0.25f).OnComplete(delegate ()
                            {
                            });

                            if (placingObjectRelatedArea.clipToPlay_j != null)
                            {
                                // The Animator state is played by the clip's name, so the Animator
                                // needs a state with exactly that name.
                                GetComponent<Animator>().Play(placingObjectRelatedArea.clipToPlay_j.name);
                            }
                        }
                        else
                        {
                            // An area without points only takes the character as a child where it
                            // lies, with no tween and no sound.
                            transform.parent = placingObjectRelatedArea.transform;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(placingObjectRelatedArea.sortingOrderOfPlacingObject);
                        }

                        return;
                    }

                }
            }
            else if (arrayOfCollides[j].CompareTag("Ground"))
            {
                // A Ground collider at the pivot keeps the position and only updates the sorting
                // order.
                ChangeMySortingOrder();

                return;
            }
        }



        // Vector3.down * 3 only sets the direction; with no distance argument the ray is not
        // limited to 3 units.
        RaycastHit2D[] arrayOfRayCollidedArea = Physics2D.RaycastAll(transform.position, Vector3.down * 3);

        for (int j = 0; j < arrayOfRayCollidedArea.Length; j++)
        {
            if (arrayOfRayCollidedArea[j].collider.GetComponent<PlacingObjectData>())
            {
                for (int i = 0, length = arrayOfAreasToCollideWith.Length; i < length; i++)
                {
                    if (arrayOfRayCollidedArea[j].collider.GetInstanceID() == arrayOfAreasToCollideWith[i].GetInstanceID())        //check whether collider has same id or not
                    {
                        Debug.Log("We raycasted and get an area with points or nor..");
                        PlacingObjectData placingObjectRelatedArea = arrayOfRayCollidedArea[j].collider.GetComponent<PlacingObjectData>();                  //get data of placing object;


                        if (placingObjectRelatedArea.arrayOfPoints_j.Length != 0)
                        {
                            int childIndex = FindNearestAvailableChildPointInArea(i);

                            if (childIndex == -1)
                            {
                                continue;
                            }

                            PlayARandomPlaceOrItemSound(placingObjectRelatedArea.arrayOfObjectPlacedSounds);

                            Transform targettedPoint = placingObjectRelatedArea.arrayOfPoints_j[childIndex];

                            transform.parent = targettedPoint;

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(placingObjectRelatedArea.sortingOrderOfPlacingObject);

                            transform.DOMove(targettedPoint.position, 0.25f).OnComplete(delegate ()
                            {
                            });


                            //used to play animation of character while dressing
                            if (placingObjectRelatedArea.clipToPlay_j != null)
                            {
                                GetComponent<Animator>().Play(placingObjectRelatedArea.clipToPlay_j.name);
                            }
                        }
                        else
                        {
                            transform.parent = placingObjectRelatedArea.transform;                  //in this,when we wanted a character to lay on ground etc..

                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(placingObjectRelatedArea.sortingOrderOfPlacingObject);

                            // Without points, the character slides vertically to the area's
                            // transform y, with z set to 0, over 0.5 s.
                            transform.DOMove(new Vector3(transform.position.x, arrayOfRayCollidedArea[j].collider.transform.position.y, 0), 0.5f).OnComplete(delegate ()
                            {
                            });
                        }

                        return;
                    }

                }
            }
            else if (arrayOfRayCollidedArea[j].collider.CompareTag("Ground"))
            {
                // Whatever the ray hit, the target is the Ground-tagged object nearest the pivot:
                // distances 3.2, 1.5 and 2.0 pick index 1, and only y is tweened.
                GameObject[] arrayOfGroundAreas = GameObject.FindGameObjectsWithTag("Ground");
                float[] arrayOfDistances = new float[arrayOfGroundAreas.Length];

                for (int i = 0; i < arrayOfDistances.Length; i++)
                {
                    arrayOfDistances[i] = Vector3.Distance(transform.position, arrayOfGroundAreas[i].transform.position);
                }

                float shortestDistance = arrayOfDistances[0];
                int indexOfShortestDistance = 0;
                for (int i = 1; i < arrayOfDistances.Length; i++)
                {
                    if (shortestDistance > arrayOfDistances[i])
                    {
                        shortestDistance = arrayOfDistances[i];
                        indexOfShortestDistance = i;
                    }
                }

                transform.DOMoveY(arrayOfGroundAreas[indexOfShortestDistance].transform.position.y, 0.5f).OnComplete(delegate ()
                {
                    // The sorting order changes only after the tween finishes.
                    ChangeMySortingOrder();
                });

                return;
            }
        }

        // Reached when neither pass found an area or Ground.
        ResetMyCharacter();

    }

    public void GetActiveDressNumber()
    {
        // If several dresses are active the highest index wins; with none active the previous
        // value stays, 0 at first.
        for (int i = 0; i < arrayOfDress.Length; i++)
        {
            if (arrayOfDress[i].activeSelf)
            {
                currentDressNumber_j = i;
            }
        }
    }

    /// <summary>
    /// currentDressNumber_j is left as it was; an index outside the array throws after every dress
    /// has already been hidden.
    /// </summary>
    public void ChangeMyDressTo(int index)
    {
        for (int i = 0; i < arrayOfDress.Length; i++)
        {
            arrayOfDress[i].SetActive(false);
        }

        arrayOfDress[index].SetActive(true);
    }

    void ResetMyCharacter()
    {
        transform.localScale = originalScale;

        transform.rotation = originalRotation;

        // The character goes under BarController_j's standing point at the returned index, at zero
        // local offset, with rotation reset and its initial sorting on "Character_Layer".
        int childIndex = BarController_j.instance.FindTheNearestChild_WithoutParent(transform);

        transform.parent = BarController_j.instance.arrayOfStandingPoints[childIndex];

        transform.localPosition = Vector3.zero;

        ChangeMySortingOrderAccordingToPlace(initSortingOrder, "Character_Layer");
    }

}
