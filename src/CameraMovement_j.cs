/*
 * Pans the main camera sideways by dragging and keeps the view inside a background sprite.
 * OnEnable stores half the background's height in the static maxHeight, and Start works out the
 * allowed camera x range. A press that is not on a selected UI object records the start positions,
 * and movement then follows while onTouchMove is set. The static stop flag, which
 * BlackBoardObject_j sets, suspends panning.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CameraMovement_j : MonoBehaviour
{

    public Transform bgTransform_j;

    Camera myCamera_j;
    float minimum_CameraX_j;

    float maximum_CameraX_j;

    Vector3 touchStartingPosition_j = Vector3.zero;
    Vector3 currentTouchPosition = Vector3.zero;
    Vector3 CameraStartingPostion_j = Vector3.zero;

    [HideInInspector]
    public static float maxHeight;

    public bool onTouchMove;

    /// <summary>
    /// Static so that dragging scripts can suspend panning without holding a reference to this
    /// component.
    /// </summary>
    public static bool stop = false;
    private void OnEnable()
    {
        maxHeight = bgTransform_j.GetComponent<SpriteRenderer>().bounds.size.y / 2;
    }

    // Start is called before the first frame update
    void Start()
    {
        myCamera_j = Camera.main;
        SetCameraRelatedSettings();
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
        else if (onTouchMove)
        {
            OnTouchMoved();
        }
    }



    void OnTouchBegin()
    {
        // While a UI element is selected, a press does not start a pan.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }

        if (!stop)
        {
            touchStartingPosition_j = Input.mousePosition;
            CameraStartingPostion_j = transform.position;
            onTouchMove = true;
        }
    }

    void OnTouchMoved()
    {
        if (!stop)
        {
            currentTouchPosition = Input.mousePosition;
            // The difference is taken in world units from the press point, not from the last
            // frame, and is negated so the scene follows the finger: dragging right by 1 unit
            // moves the camera left by 1.
            Vector3 diferenceOfPosition = myCamera_j.ScreenToWorldPoint(currentTouchPosition) - myCamera_j.ScreenToWorldPoint(touchStartingPosition_j);
            diferenceOfPosition *= -1;
            Vector3 MyFuturePosition = CameraStartingPostion_j + diferenceOfPosition;

            // Only x changes and is clamped; y is kept and z is forced to -10.
            transform.position = new Vector3(Mathf.Clamp(MyFuturePosition.x, minimum_CameraX_j, maximum_CameraX_j), transform.position.y, -10);
        }

    }

    void OnTouchEnded()
    {
        onTouchMove = false;
    }

    void SetCameraRelatedSettings()
    {
        // The half visible width of an orthographic camera is orthographicSize times the aspect
        // ratio: size 5 at 1920x1080 gives about 8.89, so a background spanning -20 to 20 lets the
        // camera x range from -11.11 to 11.11.
        float horzExtent = myCamera_j.orthographicSize * Screen.width / Screen.height;
        float leftSide = bgTransform_j.position.x - (bgTransform_j.GetComponent<SpriteRenderer>().bounds.size.x / 2);
        float rightSide = bgTransform_j.position.x + (bgTransform_j.GetComponent<SpriteRenderer>().bounds.size.x / 2);
        minimum_CameraX_j = leftSide + horzExtent;
        maximum_CameraX_j = rightSide - horzExtent;
    }
}
