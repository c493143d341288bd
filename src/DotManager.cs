/*
 * Draws lines while a pointer transform is over a sticky pad collider. The first held frame with
 * the pointer on the pad creates a dot under the pad with a LineRenderer. Each later held frame
 * adds pointerToPoint's position, even after the pointer leaves the pad. Release clears the
 * references, so the next drag starts a new line. Start assigns the static instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DotManager : MonoBehaviour
{

    public static DotManager instance;

    public GameObject dot;
    GameObject currentDot;
    LineRenderer currentLine;
    bool dotGenerated;
    Vector3 dotStartingPosition;

    public Collider2D stickypad;
    public Transform pointerToPoint;
    Vector3 location;
    Camera myCamera;

    GameObject selectedItem;
    bool stop;

    Vector3 previousPosition;

    /// <summary>
    /// Each new line takes the next value, 10, 11, 12 and so on, so later strokes draw on top.
    /// </summary>
    public int currentSortingOrder = 10;
    // Start is called before the first frame update
    void Start()
    {
        myCamera = Camera.main;
        instance = this;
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
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;
    }

    void OnTouchMoved()
    {
        location = myCamera.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;

            // The test uses pointerToPoint's position, not the mouse location computed above.
            if (stickypad.bounds.Contains(pointerToPoint.position))
            {
                if (!dotGenerated)
                {
                    dotGenerated = true;

                    // The dot is parented to the pad and placed at its local origin.
                    currentDot = Instantiate(dot, stickypad.transform);

                currentDot.transform.localPosition = Vector3.zero;
                    currentDot.GetComponent<Renderer>().material.color = Color.red;
                currentLine = currentDot.GetComponent<LineRenderer>();
                
                // Only the first point is set here; each later frame grows positionCount by one
                // and writes the new last point.
                currentLine.SetPosition(0, pointerToPoint.position);
                currentLine.sortingOrder = currentSortingOrder++;
            }
                else
                {
                    currentLine.positionCount++;

                    currentLine.SetPosition(currentLine.positionCount - 1, pointerToPoint.position);
                }
            }
            else
            {

                // With no line started, movement off the pad draws nothing.
                if (currentDot != null)
                {

                    currentLine.positionCount++;

                    currentLine.SetPosition(currentLine.positionCount - 1, pointerToPoint.position);
                }
            }
    }
    void OnTouchEnded()
    {
        stop = false;
        // Only the references are dropped; dots and lines already drawn stay in the scene.
        currentDot = null;
        currentLine = null;
        dotGenerated = false;
    }
}
