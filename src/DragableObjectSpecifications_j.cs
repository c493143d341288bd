/*
 * Stores the object's starting world position and local scale in Start, next to a flag and a list
 * of polygon areas.
 */
using UnityEngine;

public class DragableObjectSpecifications_j : MonoBehaviour
{
    [HideInInspector]
    public Vector3 originalScale;
    [HideInInspector]
    public Vector3 startingPos;

    public bool isDependedOnSomething;

    public PolygonCollider2D[] arrayOfAreasWithCanCollide = new PolygonCollider2D[0];

    // Start is called before the first frame update
    void Start()
    {
        startingPos = transform.position;
        originalScale = transform.localScale;
    }
}
