/*
 * Lets the mouse drag this object on the z=0 plane. It keeps the grab offset so the object does
 * not jump to the cursor, and raises down, move and up events for listeners. An object named
 * MovingCamera also pauses CameraMovement_j while it is held and is clamped to a fixed strip.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
public class Drag : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Cam;
	public Vector3 pos;
	public List<Sprite> TableTop = new List<Sprite>();


 
	void Start(){
		
	}
    void OnMouseDown()
    {
		pos = gameObject.transform.position;
      // The offset is the object position minus the cursor's world point at press. screenPoint is
      // never assigned here, so its z stays 0.
      offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        
		if(gameObject.name == "MovingCamera"){
		
		CameraMovement_j.stop = true;

		}

        if (ActionDownEvent != null)
        {
            ActionDownEvent();
        }
    }

    void OnMouseDrag()
    {

        var mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(mousePosition) + offset;
		
        gameObject.transform.position = new Vector3(curPosition.x, curPosition.y, 0);
		if(gameObject.name == "MovingCamera"){
		// Replaces the unclamped position set above. x is held to 4.74..11.47 and y to
		// -1.826..-1.825, so a drag to x 20 stops at 11.47.
		gameObject.transform.position = new Vector3(Mathf.Clamp(curPosition.x,4.74f,11.47f), Mathf.Clamp(curPosition.y,-1.826f,-1.825f), 0);
		print("drag");

		}
		

        if (ActionMoveEvent != null)
        {
            ActionMoveEvent();
        }
    }

    void OnMouseUp()
    {
		Cursor.visible = true;
		if(gameObject.name == "MovingCamera"){
		// Releasing resumes CameraMovement_j, which the press paused.
		CameraMovement_j.stop = false;
		}
        if (ActionUpEvent != null)
        {
            ActionUpEvent();
        }
    }


    public event System.Action ActionDownEvent;
    public event System.Action ActionMoveEvent;
    public event System.Action ActionUpEvent;
}
