/*
 * Draws a thread from a fixed point to a moving point and lets the object be dropped into allowed
 * areas. OnEnable spawns a detached thread from ThreadPrefab, styles its LineRenderer and pins the
 * thread's first point to startingStaticPoint. Update then keeps the thread's last point on
 * endingMovingPoint every frame, and OnDisable destroys the thread. When the object is dropped,
 * InteractedWith looks for an overlapping area listed in the inherited arrayOfAreasToCollideWith
 * and parents the object there. If no area accepts it, ResetAttacherObject sends it back to the
 * parent and local position recorded in Start.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AttacherObjects : Interactable_j
{
    [Header("Points to follow on")]
    public Transform startingStaticPoint;
    public Transform endingMovingPoint;

    [Header("For threads")]
    public GameObject ThreadPrefab;
    public Material threadMaterial;
    public Color threadColor;
    public float threadWidth;

    private ThreadRenderer threadUsing;
    private Transform endPoint;

    [Header("For Sorting")]
    private Vector3 initialPosition;

    /// <summary>
    /// Shows in the editor the same circle that InteractedWith uses for its overlap test, with a
    /// radius of a quarter of the sprite width.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.4f);

        Gizmos.DrawSphere(transform.position, GetComponent<SpriteRenderer>().bounds.size.x / 4.0f);
    }

    private void OnEnable()
    {
        // Passing null as parent keeps the thread at scene root, so it does not move or scale with
        // this object and has to be destroyed in OnDisable.
        GameObject _threadSpawned = Instantiate(ThreadPrefab, null);

        _threadSpawned.SetActive(true);

        threadUsing = _threadSpawned.GetComponent<ThreadRenderer>();

        if (threadMaterial != null)
        {
            threadUsing.GetComponent<LineRenderer>().material = threadMaterial;
        }

        Gradient gradient;
        GradientColorKey[] colorKey;
        GradientAlphaKey[] alphaKey;

        // Two keys of the same colour at times 0 and 1, both fully opaque, give a solid line of
        // one colour.
        gradient = new Gradient();

        colorKey = new GradientColorKey[2];
        colorKey[0].color = threadColor;
        colorKey[0].time = 0.0f;
        colorKey[1].color = threadColor;
        colorKey[1].time = 1.0f;

        alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);

        threadUsing.GetComponent<LineRenderer>().colorGradient = gradient;

        threadUsing.GetComponent<LineRenderer>().SetWidth(threadWidth, threadWidth);

        threadUsing.arrayOfThreadPoints[0].position = startingStaticPoint.position;
        // Only the last point is cached, because Update writes to it each frame; the first point
        // stays where it was set here.
        endPoint = threadUsing.arrayOfThreadPoints[threadUsing.arrayOfThreadPoints.Length-1];
    }

    private void OnDisable()
    {
        Destroy(threadUsing.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        base.Start();

        initialPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        endPoint.position = endingMovingPoint.position;
    }

    public override void InteractedWith()
    {
        // The radius is a quarter of the sprite's world width, so a sprite 2 units wide checks a
        // circle of 0.5 units around its pivot.
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, GetComponent<SpriteRenderer>().bounds.size.x / 4.0f);

        for (int colIndex = 0; colIndex < cols.Length; colIndex++)
        {
            Collider2D item = cols[colIndex];

            if (item.GetComponent<PlacingObjectData>())
            {
                int count = arrayOfAreasToCollideWith.Length;

                for (int i = 0; i < count; i++)
                {
                    // A collider counts only if it is the same object as one of the allowed areas;
                    // other PlacingObjectData colliders are ignored.
                    if (item.GetInstanceID() == arrayOfAreasToCollideWith[i].GetInstanceID())
                    {
                        Debug.Log("Object is dragged inside an area");
                        PlacingObjectData _places = item.GetComponent<PlacingObjectData>();
                        if (_places.arrayOfPoints_j.Length != 0)
                        {
                            // A result of -1 means this area has no free point, so the search goes
                            // on with the remaining allowed areas.
                            int index = FindNearestAvailableChildPointInArea(i);
                            if (index == -1)
                            {
                                continue;
                            }

                            PlayARandomPlaceOrItemSound(_places.arrayOfObjectPlacedSounds);

                            Transform _pointFound = _places.arrayOfPoints_j[index];

                            // The parent is set before the move tween so the object stays attached
                            // to the point, and scale is restored because the new parent may have
                            // a different scale.
                            transform.parent = _pointFound;
                            transform.localScale = originalScale;

                            ChangeMySortingOrderAccordingToPlace(_places.sortingOrderOfPlacingObject, "Default");

                            transform.DOMove(_pointFound.position, 0.25f).OnComplete(() => { });
                        }
                        else
                        {
                            // An area without points takes the object as a direct child at its
                            // current position, with no tween.
                            transform.parent = _places.transform;
                            
                            transform.localScale = originalScale;

                            PlayARandomPlaceOrItemSound(_places.arrayOfObjectPlacedSounds);
                            ChangeMySortingOrderAccordingToPlace(_places.sortingOrderOfPlacingObject, "Default");
                        }

                        return;
                    }
                }
            }
        }

        // Reached only when no allowed area accepted the drop.
        ResetAttacherObject();
    }

    public void ResetAttacherObject()
    {
        ChangeMySortingOrderAccordingToPlace(initSortingOrder,"Default");
        // The parent is restored before tweening because initialPosition is a local position
        // relative to that original parent.
        transform.parent = initParent;
        transform.localScale = originalScale;
        transform.localRotation = originalRotation;
        transform.DOLocalMove(initialPosition, 0.25f);
    }
}
