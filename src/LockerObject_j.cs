/*
 * A locker door that swings open or shut on click and locks whatever sits in its areas. Setting
 * CurrentState starts the rotation. Closing locks immediately, while opening unlocks only once the
 * one-second swing ends.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public enum lockerState { open, close }

public class LockerObject_j : MonoBehaviour {

	lockerState currentState;
	/// <summary>
	/// The setter animates on every assignment, even with an unchanged value, so Start's assignment
	/// closes the locker on load.
	/// </summary>
	public lockerState CurrentState {
		get {
			return currentState;
		}
		set {
			currentState = value;
			transform.DOKill ();
			if (currentState == lockerState.open) {
				OpenTheLocker ();
			} else if (currentState == lockerState.close) {
				CloseTheLocker ();
			}
		}
	}
	[Range(-360, 360)]
	public float rotationAngleY_j;
	float defaultRotationY_j;

	List<Interactable_j> arrayOfObjectsToLock=new List<Interactable_j>();
	/// <summary>
	/// Areas whose contents this locker controls. Their colliders are disabled while the locker is
	/// closed, so no drop can land in them.
	/// </summary>
	public Collider2D[] arrayOfAreaUnderConsidration=new Collider2D[0];

	// Use this for initialization
	void Start () {
		defaultRotationY_j = transform.rotation.eulerAngles.y;
		CurrentState = lockerState.close;

		LockObjects ();
	}

	void OnMouseDown()
	{
		// Halts camera movement while the locker is pressed; OnMouseUp releases it.
		CameraMovement_j.stop = true;
		if (CurrentState == lockerState.close) {
			CurrentState = lockerState.open;
		} else {
			CurrentState = lockerState.close;
		}
	}

	void OnMouseUp()
	{
		CameraMovement_j.stop = false;
	}

	void OpenTheLocker()
	{
		transform.DOLocalRotate (new Vector3 (transform.rotation.eulerAngles.x, rotationAngleY_j, transform.rotation.eulerAngles.z),1f).OnComplete (() => {
			UnlockObjects();
		});
	}

	void CloseTheLocker()
	{
		// Locking before the swing stops items from being dragged out while the door is closing.
		LockObjects ();
		transform.DOLocalRotate (new Vector3 (transform.rotation.eulerAngles.x, defaultRotationY_j, transform.rotation.eulerAngles.z),1f);
	}

	void LockObjects()
	{
		//Locking process..
		for (int areaCount = arrayOfAreaUnderConsidration.Length, i=0; i < areaCount; i++) {
			// Every direct child of each area must carry Interactable_j, since the GetComponent
			// result is used without a check.
			for (int childCount = arrayOfAreaUnderConsidration[i].transform.childCount, j=0; j < childCount; j++) {
				if (arrayOfAreaUnderConsidration [i].transform.childCount != 0) {
					arrayOfAreaUnderConsidration [i].transform.GetChild (j).GetComponent<Interactable_j> ().isAllowToDrag = false;
				}
			}
		}
		for(int j=0;j<arrayOfAreaUnderConsidration.Length;j++){
			// Disabled colliders are left out of Physics2D overlap and raycast queries, so
			// InteractedWith cannot place new items here.
			arrayOfAreaUnderConsidration [j].enabled = false;
		}
	}

	void UnlockObjects()
	{
		//UnLocking process..
		for (int areaCount = arrayOfAreaUnderConsidration.Length, i=0; i < areaCount; i++) {
			for (int childCount = arrayOfAreaUnderConsidration[i].transform.childCount, j=0; j < childCount; j++) {
				arrayOfAreaUnderConsidration [i].transform.GetChild (j).GetComponent<Interactable_j> ().isAllowToDrag = true;
			}
		}
		for(int j=0;j<arrayOfAreaUnderConsidration.Length;j++){
			arrayOfAreaUnderConsidration [j].enabled = true;
		}
	}
}
