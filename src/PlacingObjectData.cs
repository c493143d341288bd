/*
 * Marks a collider as a drop area for Interactable_j and holds its snap points, sounds, animation
 * and the sorting order placed items receive. Points can be read from the children, and the order
 * can follow a reference renderer.
 */
using UnityEngine;

public class PlacingObjectData : MonoBehaviour {

	public bool isTouchedObjectReset;

	[Header("For Modes")]
	public bool isManualMode;
	public SpriteRenderer objectForReference_SP;
	public Anima2D.SpriteMeshInstance objectForReference_SMI;

	public int sortingOrderOfPlacingObject;

	[Header("For Points Get")]
	public bool isAutoGet;
	public Transform[] arrayOfPoints_j;

	public AnimationClip clipToPlay_j;

	public AudioClip[] arrayOfObjectPlacedSounds;

	void OnEnable()
	{
		// Each direct child becomes a point, in hierarchy order, and the list is rebuilt every
		// time the component is enabled.
		if (isAutoGet) {
			int noOfChild = transform.childCount;
			arrayOfPoints_j = new Transform[noOfChild];
			for (int i = 0; i < noOfChild; i++) {
				arrayOfPoints_j [i] = transform.GetChild (i);
			}
		}
		// Outside manual mode, placed items draw one above the reference. If both references are
		// set, the SpriteMeshInstance wins because it is applied second.
		if (!isManualMode) {
			if (objectForReference_SP != null) {
				sortingOrderOfPlacingObject = objectForReference_SP.sortingOrder + 1;
			}
			if(objectForReference_SMI != null)
			{
				sortingOrderOfPlacingObject = objectForReference_SMI.sortingOrder + 1;
			}
		}
	}

	void Update()
	{
		// Repeated every frame so the order follows the reference if its order changes at runtime.
		if (!isManualMode) {
			if (objectForReference_SP != null) {
				sortingOrderOfPlacingObject = objectForReference_SP.sortingOrder + 1;
			}
			if(objectForReference_SMI != null)
			{
				sortingOrderOfPlacingObject = objectForReference_SMI.sortingOrder + 1;
			}
		}
	}
}
