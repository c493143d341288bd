/*
 * Lets the player drag this object by its own sprite while keeping its pivot inside the background
 * sprite's bounds. A press inside the sprite selects the object and stores the grab offset.
 * Holding moves the object and release deselects it, and z is always set to 0.
 */
using UnityEngine;

public class DragOBj : MonoBehaviour
{

    Vector3 location;
    Vector3 CurrentPosition;
    Vector3 PreviousPosition;
    GameObject SelectedItem;
    Vector3 offset;
    Vector3 ScreenPointer;
    public Transform bgTransform;

    float bgHalfWidth;
    float bgHalfHeight;
    // Start is called before the first frame update
    void Start()
    {
        // Half extents are read once, so later scaling of the background does not change the
        // clamp; its position is read on every move.
        bgHalfWidth = bgTransform.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        bgHalfHeight = bgTransform.GetComponent<SpriteRenderer>().bounds.size.y / 2;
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
        location = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        location.z = 0;

        // Only this object's sprite is tested, so each DragOBj instance handles only itself.
        if (gameObject.GetComponent<SpriteRenderer>().bounds.Contains(location))
        {
            print("tryies");
            SelectedItem = gameObject;
            PreviousPosition = SelectedItem.transform.position;
            offset = SelectedItem.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
            return;
        }
    }

    void OnTouchEnded()
    {
        SelectedItem = null;
    }

    void OnTouchMoved()
    {
        if (SelectedItem != null)
        {
            print("trywin");
            ScreenPointer = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            CurrentPosition = Camera.main.ScreenToWorldPoint(ScreenPointer) + offset;

            // There is no inner margin: with the background at x = 0 and width 10, the pivot may
            // range from -5 to 5.
            Vector3 finalPosition = new Vector3(
                Mathf.Clamp(CurrentPosition.x, bgTransform.position.x - bgHalfWidth, bgTransform.position.x + bgHalfWidth),
                Mathf.Clamp(CurrentPosition.y, bgTransform.position.y - bgHalfHeight, bgTransform.position.y + bgHalfHeight), 0);
            SelectedItem.transform.position = finalPosition;
        }
    }
}
