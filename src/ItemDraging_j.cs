/*
 * Turns mouse or single-touch input into dragging. A press raycasts for a draggable
 * Interactable_j, holding moves it with the pointer, and release hands it to InteractedWith after
 * a short delay. The dragged object lives in the static selectedItem_j, and CameraMovement_j.stop
 * stays raised for the whole drag.
 */
using UnityEngine;
using System.Collections;

public class ItemDraging_j : MonoBehaviour {

	[Header("For Checking")]
	public LayerMask interactableLayer;
	Camera myCamera;
	Vector3 location;
	/// <summary>
	/// Static, so only one item is dragged at a time across all instances; null means no drag is in
	/// progress.
	/// </summary>
	[HideInInspector] public static GameObject selectedItem_j;
	bool stop;

	public static Vector3 previousPosition_j;

	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
	}

	// Update is called once per frame
	private Vector3 offset;
	private Vector3 curScreenPoint;
	private Vector3 curPosition;
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			OnTouchBegin ();
		} else if (Input.GetMouseButtonUp (0)) {
			StartCoroutine (OnTouchEnded ());
		} else if(Input.GetMouseButton(0)){
			OnTouchMoved();	
		}
	}

	void OnTouchBegin()
	{
		location = myCamera.ScreenToWorldPoint(Input.mousePosition);
		location.z=0;

		// Casts along +z from the touch point, limited to interactableLayer. Items whose
		// isAllowToDrag is false, such as locked ones, are ignored.
		RaycastHit2D hit = Physics2D.Raycast(location, Vector3.forward, 10, interactableLayer);
		if (hit.collider != null) {
			if (hit.collider.GetComponent<Interactable_j> () && hit.collider.GetComponent<Interactable_j> ().isAllowToDrag == true) {
				SoundManager.instance.PlayEffect (SoundManager.instance.buttonClick);
				CameraMovement_j.stop=true;
				stop=true;
				selectedItem_j = hit.collider.gameObject;
				// For items tagged pen or pen2, the first child becomes DotManager's pointer.
				if(selectedItem_j.tag=="pen"){
					DotManager.instance.pointerToPoint = selectedItem_j.transform.GetChild (0).gameObject.transform;
				}
				if(selectedItem_j.tag=="pen2"){
					DotManager.instance.pointerToPoint = selectedItem_j.transform.GetChild (0).gameObject.transform;
				}
				
				// Unparenting frees the point the item occupied, so
				// FindNearestAvailableChildPointInArea can offer it again.
				selectedItem_j.transform.parent = null; 
				selectedItem_j.transform.localScale = selectedItem_j.GetComponent<Interactable_j> ().originalScale;


				previousPosition_j = selectedItem_j.transform.position;

				// Moving every renderer to Drag_Layer draws the held item above the scene. The
				// drop restores the layer through ChangeMySortingOrderAccordingToPlace.
				SpriteRenderer[] arSr=	selectedItem_j.GetComponentsInChildren<SpriteRenderer> ();
				foreach (SpriteRenderer spr in arSr) {
					spr.sortingLayerName = "Drag_Layer";
				}
				Anima2D.SpriteMeshInstance[] arSMI=	selectedItem_j.GetComponentsInChildren<Anima2D.SpriteMeshInstance> ();
				foreach (Anima2D.SpriteMeshInstance spr in arSMI) {
					spr.sortingLayerName = "Drag_Layer";
				}

				// The offset keeps the grabbed spot under the finger instead of jumping the item's
				// pivot to it.
				offset=selectedItem_j.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,  Input.mousePosition.y,0));
				if(selectedItem_j.GetComponent<Animator>()){
					print ("play animation ");
					// Plays the controller's second clip, so an item with an Animator needs at
					// least two clips.
					selectedItem_j.GetComponent<Animator>().Play (selectedItem_j.GetComponent<Animator> ().runtimeAnimatorController.animationClips[1].name);
				}
			}
		}
	}
	void OnTouchMoved()
	{
		if (selectedItem_j != null) {
			curScreenPoint = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
			curPosition = myCamera.ScreenToWorldPoint(curScreenPoint) + offset;
			// Keeps the item within maxHeight above or below the camera's y.
			curPosition.y = Mathf.Clamp(curPosition.y, myCamera.transform.position.y-CameraMovement_j.maxHeight, myCamera.transform.position.y+CameraMovement_j.maxHeight);
			selectedItem_j.transform.position = curPosition;
		}
	}
	IEnumerator OnTouchEnded()
	{
		// The drop of the released item is handled 0.1 s after release. selectedItem_j is cleared
		// before InteractedWith runs, unless a new press has taken another item meanwhile.
		GameObject releasedItem_j = selectedItem_j;
		yield return new WaitForSeconds (0.1f);
		if (releasedItem_j != null && selectedItem_j != null) {
			if (selectedItem_j == releasedItem_j) {
				CameraMovement_j.stop=false;
				selectedItem_j = null;
				stop=false;
			}
			releasedItem_j.GetComponent<Interactable_j> ().InteractedWith (); 
		}
	}
}
