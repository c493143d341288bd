/*
 * Lets the player drag notepad objects within the bounds of this object's sprite. Update sends
 * mouse press, release and hold to three handlers. A press over a notepad selects it, stores the
 * grab offset and sets CameraMovement_j.stop so the camera does not pan during the drag. Holding
 * moves and clamps the notepad, and release clears the selection and the stop flag.
 */
using UnityEngine;

public class BlackBoardObject_j : MonoBehaviour
{
    public bool getAutoChilds;
    public GameObject[] arrayOfNotepads;
    SpriteRenderer movementArea_j;

    float height, width;
    Camera myCamera_j;

    Vector3 location;
    [HideInInspector]
    public GameObject selectedItem_j;
    bool stop;

    Vector3 previousPosition;
    Vector3 offset_j;
    Vector3 curScreenPoint_j;
    Vector3 curPosition_j;
    // Start is called before the first frame update
    void Start()
    {
        myCamera_j = Camera.main;
        movementArea_j = GetComponent<SpriteRenderer>();
        // Half extents are read once here, so later scaling of this sprite does not change the
        // clamp, while its position is read again on every move.
        width = movementArea_j.bounds.size.x / 2;
        height = movementArea_j.bounds.size.y / 2;

        //assign all childs
        if (getAutoChilds)
        {
            // When enabled, the inspector array is replaced by every direct child in hierarchy
            // order; grandchildren are not included.
            int howManyNotepads = transform.childCount;
            arrayOfNotepads = new GameObject[howManyNotepads];
            for (int i = 0; i < howManyNotepads; i++)
            {
                arrayOfNotepads[i] = transform.GetChild(i).gameObject;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnTouchBegin();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            OnTouchEnded();
        }
        else if (Input.GetMouseButton(0))
        {
            OnTouchMoved();
        }
    }
    void OnTouchBegin()
    {
        location = myCamera_j.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;

        //for notepads
        for (int i = 0; i < arrayOfNotepads.Length; i++)
        {
            // Each entry needs a SpriteRenderer. The test uses 2D bounds with z flattened to 0,
            // and the first match in array order wins, so where notepads overlap the lower index
            // is picked.
            if (arrayOfNotepads[i].GetComponent<SpriteRenderer>().bounds.Contains(location))
            {
                CameraMovement_j.stop = true;
                stop = true;
                selectedItem_j = arrayOfNotepads[i];

                // The offset keeps the grabbed point under the cursor instead of snapping the
                // notepad's pivot to it.
                offset_j = selectedItem_j.transform.position - myCamera_j.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
                //Begin Dragging
                break;
            }
        }

    }

    void OnTouchMoved()
    {
        if (selectedItem_j != null)
        {
            curScreenPoint_j = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            curPosition_j = myCamera_j.ScreenToWorldPoint(curScreenPoint_j) + offset_j;

            // The pivot stays 0.3 world units inside each edge: an area centred at x = 0 with
            // width 4 (half 2) allows x from -1.7 to 1.7.
            curPosition_j.x = Mathf.Clamp(curPosition_j.x, movementArea_j.transform.position.x - (width - 0.3f), movementArea_j.transform.position.x + (width - 0.3f));
            curPosition_j.y = Mathf.Clamp(curPosition_j.y, movementArea_j.transform.position.y - (height - 0.3f), movementArea_j.transform.position.y + (height - 0.3f));

            selectedItem_j.transform.position = curPosition_j;
        }
    }
    void OnTouchEnded()
    {
        if (selectedItem_j != null)
        {
            // The camera is released only if a drag was in progress, so a release elsewhere leaves
            // the stop flag as other code set it.
            CameraMovement_j.stop = false;

            selectedItem_j = null;
            stop = false;
        }
    }

}
