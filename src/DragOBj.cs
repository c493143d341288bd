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

    float itemXvalue;
    float itemYvalue;
    // Start is called before the first frame update
    void Start()
    {
        itemXvalue = bgTransform.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        itemYvalue = bgTransform.GetComponent<SpriteRenderer>().bounds.size.y / 2;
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

            Vector3 finalPosition = new Vector3(
                Mathf.Clamp(CurrentPosition.x, bgTransform.position.x - itemXvalue, bgTransform.position.x + itemXvalue),
                Mathf.Clamp(CurrentPosition.y, bgTransform.position.y - itemYvalue, bgTransform.position.y + itemYvalue), 0);
            SelectedItem.transform.position = finalPosition;
        }
    }
}
