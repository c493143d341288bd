/*
 * Runs a character bar that slides up into view while the camera moves down by the same height.
 * The player can scroll the bar sideways by dragging, and dragged characters are arranged onto a
 * row of standing points. The private stop flag means the bar is closed, and Update reads the
 * mouse only while it is false, routing press, release and held movement to OnTouchBegin,
 * OnTouchEnded and OnTouchMoved. The static CameraMovement_j.stop is set while the bar is scrolled
 * or tweening so the camera does not move at the same time. Start runs CalculatePositionsData
 * before ClosePanel, since opening and closing both tween relative to the Y values it stores.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BarController_j : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to awaken is the one other code reaches.
    /// </summary>
    public static BarController_j instance;

    /// <summary>
    /// True while the bar is closed or closing; OpenPanel sets it to false only when its tween
    /// completes.
    /// </summary>
    private bool stop = true;

    public bool isCharacterPanelOpen;

    public Transform[] arrayOfStandingPoints;

    public Transform characterPanelTransform_j;

    private Button characterPanelButton_j;

    private Camera myCamera;
    private SpriteRenderer myBarRenderer;
    private Vector3 location;



    /// <summary>
    /// Set only when a press starts on the bar, so both scrolling and the shuffling of characters
    /// in OnTouchMoved need the press to begin inside the bar.
    /// </summary>
    private bool onTouchMove;

    Vector3 TouchStartingPosition_j = Vector3.zero;
    Vector3 currentTouchPosition_j = Vector3.zero;
    Vector3 PanelStartingPostion_j = Vector3.zero;

    private float panelHeight_j;

    private float originalPositionY_j;

    private float cameraInitPositionY_j;

    private float minimum_CameraX_j;
    private float maximum_CameraX_j;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        myBarRenderer = GetComponent<SpriteRenderer>();
        SetPanelRelatedSettings();
        CalculatePositionsData();
        characterPanelButton_j = characterPanelTransform_j.GetComponent<Button>();
        characterPanelButton_j.onClick.AddListener(() => { PanelButtonFunction(); });

        // Every child sprite and Anima2D mesh is moved to Character_Layer so characters on the bar
        // draw on that layer.
        var allRenders = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < allRenders.Length; i++)
        {
            allRenders[i].sortingLayerName = "Character_Layer";
        }

        var listOfSkinnedMeshRenderers = GetComponentsInChildren<Anima2D.SpriteMeshInstance>();

        for (int i = 0; i < listOfSkinnedMeshRenderers.Length; i++)
        {
            listOfSkinnedMeshRenderers[i].sortingLayerName = "Character_Layer";
        }

        // The bar starts closed; this also tweens it to its stored Y and hides the object when
        // that tween ends.
        ClosePanel();
    }

    // Update is called once per frame
    void Update()
    {
        if (!stop)
        {
            // Press and release are checked first, so movement is handled only on frames where the
            // button neither went down nor came up.
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchBegin();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnTouchEnded();
            }
            else if (onTouchMove)
            {
                OnTouchMoved();
            }
        }
    }
   
    void OnTouchBegin()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);

        location.z = 0;

        // A selected UI element, such as the panel button, takes the press and no drag starts.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }

        if (myBarRenderer.bounds.Contains(location))
        {
            // Freezes the camera while the bar is being dragged; OnTouchEnded releases it.
            CameraMovement_j.stop = true;

            TouchStartingPosition_j = Input.mousePosition;
            PanelStartingPostion_j = transform.localPosition;
            onTouchMove = true;
        }
    }

    void OnTouchMoved()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);

        location.z = 0;

        // While a character is being dragged, a free spot is made near it instead of scrolling the
        // bar.
        if (ItemDraging_j.selectedItem_j != null)
        {
            var objDragged = ItemDraging_j.selectedItem_j.transform;
            if (objDragged.CompareTag("Character"))
            {
                if (myBarRenderer.bounds.Contains(objDragged.position))
                {
                    int count = 0;
                    int indexOfPointNearest = FindTheNearestChildPoint(objDragged.transform);
                    count = arrayOfStandingPoints.Length;

                    // Stays 0 when every point is occupied.
                    int indexOfPointEmpty = 0;
                    for (int i = 0; i < count; i++)
                    {
                        if (arrayOfStandingPoints[i].childCount == 0)
                        {
                            indexOfPointEmpty = i;
                            break;
                        }
                    }

                    // Occupants between the nearest point and the empty one shift one step toward
                    // the empty point, freeing the nearest. For example, with nearest 1 and empty
                    // 3, the child of 1 moves to 2, then the old child of 2 moves to 3.
                    // GetChild(0) still finds the old occupant of 2 because a reparented transform
                    // is added as the last child.
                    if(indexOfPointEmpty > indexOfPointNearest)
                    {
                        for (int i = indexOfPointNearest; i < indexOfPointEmpty; i++)
                        {
                            if (arrayOfStandingPoints[i].childCount != 0)
                            {
                                Transform _toMove = arrayOfStandingPoints[i].GetChild(0);

                                _toMove.parent = arrayOfStandingPoints[i + 1];
                                _toMove.transform.DOLocalMoveX(0, 0.25f);
                            }
                        }
                    }
                    else if(indexOfPointEmpty < indexOfPointNearest)
                    {
                        // Mirror of the case above: with nearest 4 and empty 2, the child of 4
                        // moves to 3 and then the old child of 3 moves to 2.
                        for (int i = indexOfPointNearest; i > indexOfPointEmpty; i--)
                        {
                            if (arrayOfStandingPoints[i].childCount != 0)
                            {
                                Transform _toMove = arrayOfStandingPoints[i].GetChild(0);

                                _toMove.parent = arrayOfStandingPoints[i - 1];
                                _toMove.transform.DOLocalMoveX(0, 0.25f);
                            }
                        }
                    }

                    // Returning skips the scroll branch, so the bar does not move under a dragged
                    // character.
                    return;
                }
            }
        }
        else if (myBarRenderer.bounds.Contains(location))
        {
            currentTouchPosition_j = Input.mousePosition;

            // The screen offset since the press is turned into world units and added to the bar's
            // position at press time, so the bar follows the finger instead of jumping.
            Vector3 touchOffSet3D = myCamera.ScreenToWorldPoint(currentTouchPosition_j) - myCamera.ScreenToWorldPoint(TouchStartingPosition_j);

            Vector3 xcord = PanelStartingPostion_j + touchOffSet3D;
            // Only X changes, clamped to the limits from SetPanelRelatedSettings.
            transform.localPosition = new Vector3(Mathf.Clamp(xcord.x, minimum_CameraX_j, maximum_CameraX_j), transform.localPosition.y, transform.localPosition.z);
        }
    }

    void OnTouchEnded()
    {
        onTouchMove = false;
        CameraMovement_j.stop = false;
        if (ItemDraging_j.selectedItem_j != null)
        {
            var objDragged = ItemDraging_j.selectedItem_j.transform;
            if (objDragged.CompareTag("Character"))
            {
                if (myBarRenderer.bounds.Contains(objDragged.position))
                {
                    // Clearing the shared selection ends the drag, so the character is no longer
                    // treated as held.
                    ItemDraging_j.selectedItem_j = null;

                    int count = 0;

                    SpriteRenderer[] allRenders = objDragged.GetComponentsInChildren<SpriteRenderer>();

                    count = allRenders.Length;

                    for (int i = 0; i < count; i++)
                    {
                        allRenders[i].sortingLayerName = "Character_Layer";
                    }

                    var listOfSkinnedMeshRenderers = objDragged.GetComponentsInChildren<Anima2D.SpriteMeshInstance>();

                    count = listOfSkinnedMeshRenderers.Length;

                    for (int i = 0; i < count; i++)
                    {
                        listOfSkinnedMeshRenderers[i].sortingLayerName = "Character_Layer";
                    }

                    // Detaching first stops the character's own old point from counting as
                    // occupied, so it can land back there.
                    objDragged.parent = null;
                    int indexOfPointNearest = FindTheNearestChild_WithoutParent(objDragged);
                    objDragged.parent = arrayOfStandingPoints[indexOfPointNearest];

                    // Snaps to the point's origin with no tween.
                    objDragged.localPosition = Vector3.zero;
                }
            }
        }
    }

    void SetPanelRelatedSettings()
    {
        // orthographicSize is half the view height, so this is half the view width in world units;
        // size 5 on a 1920 by 1080 screen gives about 8.89.
        float cameraWidth = myCamera.orthographicSize * Screen.width / Screen.height;

        panelHeight_j = myBarRenderer.bounds.size.y;

        float minimum = myBarRenderer.transform.position.x - myBarRenderer.bounds.size.x / 2.0f;
        float maximum = myBarRenderer.transform.position.x + myBarRenderer.bounds.size.x / 2.0f;

        // The limits are the bar's edges pulled in by that half width; a 40 unit bar at x 0 with
        // the 8.89 above gives -11.11 to 11.11.
        minimum_CameraX_j = minimum + cameraWidth;
        maximum_CameraX_j = maximum - cameraWidth;
    }

    int FindTheNearestChildPoint(Transform objectDragged)
    {
        float[] distances = new float[arrayOfStandingPoints.Length];

        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            distances[i] = Vector3.Distance(objectDragged.transform.position, arrayOfStandingPoints[i].position);
        }

        // Scans from index 0, and the strict comparison keeps the lowest index on ties.
        float minDist = distances[0];
        int indexSmallestChild = 0;

        for (int i = 0; i < distances.Length; i++)
        {
            if (minDist > distances[i])
            {
                minDist = distances[i];
                indexSmallestChild = i;
            }
        }

        return indexSmallestChild;
    }

    public int FindTheNearestChild_WithoutParent(Transform objectDragged)
    {
        int count = 0;

        count = arrayOfStandingPoints.Length;

        float[] distances = new float[count];

        for (int i = 0; i < count; i++)
        {
            if (arrayOfStandingPoints[i].childCount == 0)
            {
                distances[i] = Vector3.Distance(objectDragged.transform.position, arrayOfStandingPoints[i].position);
            }
            else
            {
                // Occupied points get a distance of 100, so a free point wins unless it is more
                // than 100 units away; if every point is occupied, index 0 is returned.
                distances[i] = 100;
            }
        }

        float minDist = distances[0];
        int indexSmallestChild = 0;

        for (int i = 0; i < distances.Length; i++)
        {
            if (minDist > distances[i])
            {
                minDist = distances[i];
                indexSmallestChild = i;
            }
        }

        return indexSmallestChild;
    }

    void ScaleUpCharacter()
    {
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            if (arrayOfStandingPoints[i].childCount != 0)
            {
                arrayOfStandingPoints[i].GetChild(0).DOScale(0.25f, 0.25f);
            }
        }
    }

    void ScaleDownCharacter()
    {
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            if (arrayOfStandingPoints[i].childCount != 0)
            {
                // A zero duration sets the scale to 0 at once, hiding the characters before the
                // bar slides down.
                arrayOfStandingPoints[i].GetChild(0).DOScale(0, 0);
            }
        }
    }

    public void CalculatePositionsData()
    {
        myCamera = Camera.main;

        originalPositionY_j = transform.localPosition.y;

        cameraInitPositionY_j = myCamera.transform.position.y;
    }

    public void PanelButtonFunction()
    {
        // Finishes a drag in progress before toggling, so the held character is placed first.
        if (ItemDraging_j.selectedItem_j != null)
        {
            OnTouchEnded();
        }

        if (stop)
        {
            OpenPanel();
        }
        else
        {
            ClosePanel();
        }
    }

    public void OpenPanel()
    {
        // The button stays disabled for the 0.8 second tween so it cannot be toggled midway.
        characterPanelButton_j.interactable = false;
        CameraMovement_j.stop = true;
        gameObject.SetActive(true);
        ScaleUpCharacter();
        // The bar rises and the camera lowers by the same panelHeight_j, both over 0.8 seconds.
        transform.DOLocalMoveY(originalPositionY_j + panelHeight_j, 0.8f);
        myCamera.transform.DOMoveY(cameraInitPositionY_j - panelHeight_j, 0.8f).OnComplete(() =>
        {
            // Input and character dragging are enabled only once the camera has arrived.
            CameraMovement_j.stop = false;
            stop = false;
            characterPanelButton_j.interactable = true;
            isCharacterPanelOpen = true;

            for (int i = 0; i < arrayOfStandingPoints.Length; i++)
            {
                if (arrayOfStandingPoints[i].childCount != 0)
                {
                    arrayOfStandingPoints[i].GetChild(0).GetComponent<CharacterManager_j>().isAllowToDrag = true;
                }
            }
        });
    }

    public void ClosePanel()
    {
        characterPanelButton_j.interactable = false;
        CameraMovement_j.stop = true;
        // Input stops at once here, while OpenPanel waits for its tween before enabling it.
        stop = true;
        for (int i = 0; i < arrayOfStandingPoints.Length; i++)
        {
            if (arrayOfStandingPoints[i].childCount != 0)
            {
                arrayOfStandingPoints[i].GetChild(0).GetComponent<CharacterManager_j>().isAllowToDrag = false;
            }
        }

        // Attacher objects under the bar are sent back to where they started before it closes.
        var listOfAttachers = transform.GetComponentsInChildren<AttacherObjects>();

        for (int i = 0; i < listOfAttachers.Length; i++)
        {
            listOfAttachers[i].ResetAttacherObject();
        }

        ScaleDownCharacter();
        transform.DOLocalMoveY(originalPositionY_j, 0.8f);
        myCamera.transform.DOMoveY(cameraInitPositionY_j, 0.8f).OnComplete(() =>
        {
            CameraMovement_j.stop = false;
            // The bar is deactivated only after the camera has finished returning; OpenPanel
            // reactivates it.
            gameObject.SetActive(false);
            characterPanelButton_j.interactable = true;
            isCharacterPanelOpen = false;
        });
    }
}
