/*
 * Drag-and-drop behaviour for a scene item. On release, InteractedWith looks for an allowed
 * placing area under the item, first with an overlap circle and then with a downward raycast. It
 * then snaps the item onto the nearest free point of that area, parents it to the area, drops it
 * to the nearest ground, or sends it home. Placement sets draw order through
 * ChangeMySortingOrderAccordingToPlace, which shifts every child renderer while keeping their
 * gaps. Awake captures scale and local position, Start captures parent, rotation, drag permission
 * and lowest sorting order, and ResetMe restores all of them.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Interactable_j : MonoBehaviour {
	
	/// <summary>
	/// Half the screen height in pixels, set in Start and read by ChangeMySortingOrder.
	/// </summary>
	float screenHeightFromCenter;
	/// <summary>
	/// Only colliders listed here can receive the item. Matching is by instance ID, and the index
	/// into this array is what FindNearestAvailableChildPointInArea receives.
	/// </summary>
	public Collider2D[] arrayOfAreasToCollideWith=new Collider2D[0];
	public bool isAllowToDrag=true;

	[Header("For Animation")]
	public AnimationClip animationToTrigger;
	public int animationLayerNumber;

	[Header("For Sounds")]
	public AudioClip tappingSound;
	public AudioClip[] arrayOfObjectPlacedSounds;

	[Space(10)]
	[HideInInspector] public Vector3 originalScale;
	[HideInInspector] public Vector3 originalPosition;
	[HideInInspector] public Quaternion originalRotation;

	protected Transform initParent;
	protected int initSortingOrder;
	protected bool initAllowToDrag;

	void Awake()
	{
		// Captured in Awake, before any Start, so originalScale is already set when a drag reads
		// it.
		originalScale = transform.localScale;
		originalPosition = transform.localPosition;
	}

	// Use this for initialization
	public void Start () {
		screenHeightFromCenter = Screen.height / 2f;
		gameObject.layer = LayerMask.NameToLayer ("DragableObjects");
		initParent = transform.parent;
		originalRotation = transform.localRotation;

		initAllowToDrag = isAllowToDrag;

		// The item's draw order at rest; ResetMe puts the lowest child renderer back on this
		// value.
		initSortingOrder = GetLowestSortingOrder();
	}

	public void ChangeMySortingOrder()
	{
		float particularYPosition_j = transform.position.y;
		int maxOrderOfOtherObjects = 0, orderOfOtherObject=0;
		// Only other draggable items within 0.4 units are found, and the 0.5 distance check
		// narrows them further. Each one found contributes its highest child sorting order, so
		// this item is stacked above the tallest nearby one.
		Collider2D[] areasHere=	Physics2D.OverlapCircleAll(transform.position, 0.4f, LayerMask.GetMask (new string[] { "DragableObjects" }));
		for (int xj = 0; xj < areasHere.Length; xj++) {
			// Comparison is by name, so another item with the same name as this one is skipped as
			// well.
			if (areasHere [xj].name != gameObject.name && areasHere[xj].GetComponent<Interactable_j>()) {
				if (Vector3.Distance (areasHere [xj].transform.position, transform.position) <= 0.5f) {
					orderOfOtherObject = areasHere[xj].GetComponent<Interactable_j>().GetHighestSortingOrder ();
					if (orderOfOtherObject > maxOrderOfOtherObjects) {
						maxOrderOfOtherObjects = orderOfOtherObject;
					}
				}
			}
		}

		// Worked example: with Screen.height 1080 (540 from centre) and y = 1.23, orderFromHeight
		// becomes 123, then |540 − 123| = 417. A neighbour topping out at 5 gives a final order of
		// 422. While y*100 stays below the half height, a lower item gets a higher order.
		int orderFromHeight = (int)(particularYPosition_j * 100);
		orderFromHeight = Mathf.Abs ((int)screenHeightFromCenter - orderFromHeight);

		ChangeMySortingOrderAccordingToPlace (orderFromHeight + maxOrderOfOtherObjects);
	}

	/// <summary>
	/// Called once per release by ItemDraging_j. The overlap radius is a quarter of the sprite
	/// width, so this object needs a SpriteRenderer. Whichever suitable collider comes first in the
	/// returned array decides the outcome; a Ground-tagged one ends the search with
	/// ChangeMySortingOrder.
	/// </summary>
	public virtual void InteractedWith() {
		
		Collider2D [] containerColliders=Physics2D.OverlapCircleAll(transform.position, GetComponent<SpriteRenderer>().bounds.size.x/4f);
		for (int xj = 0; xj < containerColliders.Length; xj++) {
			if (containerColliders [xj].GetComponent<PlacingObjectData>()) {
				for (int i = 0, lj=arrayOfAreasToCollideWith.Length; i < lj; i++) {
					
					if (containerColliders [xj].GetInstanceID () == arrayOfAreasToCollideWith [i].GetInstanceID ()) {
						Debug.Log ("Object is dragged inside an area");

						PlacingObjectData currObjectData = containerColliders [xj].GetComponent<PlacingObjectData> ();
						// An area with points snaps the item onto a point. An area without points
						// just adopts the item as a child where it is.
						if (currObjectData.arrayOfPoints_j.Length != 0) {

							//Finding nearest child point..
							int nearestAreaPointIndex = FindNearestAvailableChildPointInArea (i);
							if (nearestAreaPointIndex == -1) {
								continue;
							}

							PlayARandomPlaceOrItemSound (currObjectData.arrayOfObjectPlacedSounds);

							Transform nearestAreaPoint = currObjectData.arrayOfPoints_j [nearestAreaPointIndex];

							// Parenting to the point marks it taken, because
							// FindNearestAvailableChildPointInArea treats any point with a child
							// as occupied.
							transform.parent = nearestAreaPoint;
							transform.localScale = originalScale;
							gameObject.transform.localRotation = originalRotation;

							ChangeMySortingOrderAccordingToPlace (currObjectData.sortingOrderOfPlacingObject);

							// The parent is set before the tween, so the item already belongs to
							// the point while it slides there in world space.
							transform.DOMove (nearestAreaPoint.position, 0.25f).OnComplete (() => {
								//Nothing for now..
							});
						
							// Areas flagged isTouchedObjectReset take the drop, shrink the item to
							// zero over 0.25 s, then ResetMe sends it home.
							if (currObjectData.isTouchedObjectReset) {
								transform.DOScale (0, 0.25f).OnComplete (() => {
									ResetMe ();
								});							
							}

							if (currObjectData.clipToPlay_j != null) {
								transform.root.GetComponent<Animator> ().Play (currObjectData.clipToPlay_j.name);
							}


						} else {
							transform.parent = currObjectData.transform;
							transform.localScale = originalScale;
							ChangeMySortingOrderAccordingToPlace (currObjectData.sortingOrderOfPlacingObject);
						}
						// Returns after the first matching area so a drop is handled only once.
						return;
					}
				}


			} else if (containerColliders [xj].CompareTag ("Ground")) {

				ChangeMySortingOrder ();
				return;

			}
		}
		// Fallback when nothing overlaps: a ray cast straight down, so an item released above a
		// shelf or floor lands on it. With no distance argument the ray is unbounded; the vector
		// only gives its direction.
		RaycastHit2D[] hits=	Physics2D.RaycastAll(transform.position, Vector3.down*3);
		for (int xj = 0; xj < hits.Length; xj++) {
			if (hits [xj].collider.GetComponent<PlacingObjectData>()) {
				for (int i = 0, lj=arrayOfAreasToCollideWith.Length; i < lj; i++) {
					if (hits [xj].collider.GetInstanceID () == arrayOfAreasToCollideWith [i].GetInstanceID ()) {
						Debug.Log ("We raycasted and get an area with points or nor..");

						PlacingObjectData currObjectData = hits [xj].collider.GetComponent<PlacingObjectData> ();
						if (currObjectData.arrayOfPoints_j.Length != 0) {

							//Finding nearest child point..
							int nearestAreaPointIndex = FindNearestAvailableChildPointInArea (i);
							if (nearestAreaPointIndex == -1) {
								continue;
							}

							PlayARandomPlaceOrItemSound (currObjectData.arrayOfObjectPlacedSounds);

							Transform nearestAreaPoint = currObjectData.arrayOfPoints_j [nearestAreaPointIndex];

							transform.parent = nearestAreaPoint;
							transform.localScale = originalScale;
							gameObject.transform.localRotation = originalRotation;

							ChangeMySortingOrderAccordingToPlace (currObjectData.sortingOrderOfPlacingObject);

							transform.DOMove (nearestAreaPoint.position, 0.25f).OnComplete (() => {
								//Nothing for now..
							});

							if (currObjectData.isTouchedObjectReset) {
								transform.DOScale (0, 0.25f).OnComplete (() => {
									ResetMe ();
								});							
							}

							if (currObjectData.clipToPlay_j != null) {
								transform.root.GetComponent<Animator> ().Play (currObjectData.clipToPlay_j.name);
							}

						} else {
							transform.parent = currObjectData.transform;
							transform.localScale = originalScale;
							ChangeMySortingOrderAccordingToPlace (currObjectData.sortingOrderOfPlacingObject);

							// Without points the item keeps its x and slides down to the area's
							// own y over 0.5 s.
							transform.DOMove (new Vector3 (transform.position.x, hits [xj].collider.transform.position.y, 0), 0.5f).OnComplete (() => {
								//Nothing for now..
							});
						}
						return;
					}
				}


			} else if (hits [xj].collider.CompareTag ("Ground")) {

                // Among all Ground-tagged objects, the nearest by straight-line distance supplies
                // the landing height. The hit ground itself is active and tagged, so the array is
                // never empty here.
                GameObject[] arrayOfGroundAreas=GameObject.FindGameObjectsWithTag ("Ground");
				float[] arrayOfDistances=new float[arrayOfGroundAreas.Length];
				for (int i = 0; i < arrayOfDistances.Length; i++) {
					arrayOfDistances [i] = Vector3.Distance (transform.position, arrayOfGroundAreas [i].transform.position);
				}
				float shortestDist=arrayOfDistances[0];
				int indexOfShortestDistance = 0;
				for (int i = 1; i < arrayOfDistances.Length; i++) {
					if (shortestDist > arrayOfDistances [i]) {
						shortestDist = arrayOfDistances [i];
						indexOfShortestDistance = i;
					}
				}
				// Sorting is redone only after the fall, because ChangeMySortingOrder reads the
				// final y.
				transform.DOMoveY (arrayOfGroundAreas [indexOfShortestDistance].transform.position.y, 0.5f).OnComplete (() => {
					ChangeMySortingOrder ();
				});
				return;

			}
		}
		// Neither pass found an area or ground, so the item returns to where it started.
		ResetMe ();
	}

    /// <summary>
    /// Returns the index of the closest usable point in the area at
    /// arrayOfAreasToCollideWith[Index], or -1. An empty point scores its distance, the point this
    /// item is parented to scores 0, and a point taken by another item scores 100.
    /// Example: distances 1.2, taken and 0.7 give index 2.
    /// </summary>
    protected int FindNearestAvailableChildPointInArea(int Index)
    {
		PlacingObjectData currObjectData = arrayOfAreasToCollideWith [Index].GetComponent<PlacingObjectData> ();
		float[] distForAreasPoints = new float[currObjectData.arrayOfPoints_j.Length];
		for (int i2 = 0, lj2=distForAreasPoints.Length; i2 < lj2; i2++) {
			if (currObjectData.arrayOfPoints_j [i2].childCount == 0) {
				distForAreasPoints [i2] = Vector3.Distance (transform.position, currObjectData.arrayOfPoints_j [i2].position);
			} else {
				if (transform.parent != null) {
					if (transform.parent.GetInstanceID () == currObjectData.arrayOfPoints_j [i2].GetInstanceID ()) {
						distForAreasPoints [i2] = 0;
					} else {
						distForAreasPoints [i2] = 100;
					}
				} else {
					distForAreasPoints [i2] = 100;
				}
			}
		}
		float shortestDistForAreasPoints = distForAreasPoints [0];
		// Index 0 is the starting answer unless it holds the 100 mark. A later index replaces it
		// only with a strictly smaller score, so when every point scores 100 the result stays -1.
		int indexForAreasPoints = (distForAreasPoints [0] != 100) ? 0 : -1;
		for (int i = 1; i < distForAreasPoints.Length; i++) {
			if (shortestDistForAreasPoints > distForAreasPoints [i]) {
				shortestDistForAreasPoints = distForAreasPoints [i];
				indexForAreasPoints = i;
			}
		}

		return indexForAreasPoints;
    }

	/// <summary>
	/// Returns the lowest sortingOrder over all SpriteRenderers and Anima2D SpriteMeshInstances
	/// below this object, inactive ones included. The object needs at least one of either, since
	/// the seed reads element 0.
	/// </summary>
	public int GetLowestSortingOrder()
	{
		SpriteRenderer[] arrayOfToolsSR_j= GetComponentsInChildren<SpriteRenderer>(true);
		Anima2D.SpriteMeshInstance[] arrayOfToolsSMI_j= GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
		int minSortingOrder = (arrayOfToolsSR_j.Length != 0) ? arrayOfToolsSR_j [0].sortingOrder : arrayOfToolsSMI_j [0].sortingOrder;
		for (int i3 = 0; i3 < arrayOfToolsSR_j.Length; i3++) {
			if (minSortingOrder > arrayOfToolsSR_j [i3].sortingOrder) {
				minSortingOrder = arrayOfToolsSR_j [i3].sortingOrder;
			}
		}
		for (int i4 = 0; i4 < arrayOfToolsSMI_j.Length; i4++) {
			if (minSortingOrder > arrayOfToolsSMI_j [i4].sortingOrder) {
				minSortingOrder = arrayOfToolsSMI_j [i4].sortingOrder;
			}
		}

		return minSortingOrder;
	}

	/// <summary>
	/// Same scan as GetLowestSortingOrder but returns the highest order; other items call it in
	/// ChangeMySortingOrder to stack above this one.
	/// </summary>
	public int GetHighestSortingOrder()
	{
		SpriteRenderer[] arrayOfToolsSR_j= GetComponentsInChildren<SpriteRenderer>(true);
		Anima2D.SpriteMeshInstance[] arrayOfToolsSMI_j= GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
		int maxSortingOrder = (arrayOfToolsSR_j.Length != 0) ? arrayOfToolsSR_j [0].sortingOrder : arrayOfToolsSMI_j [0].sortingOrder;
		for (int i3 = 0; i3 < arrayOfToolsSR_j.Length; i3++) {
			if (maxSortingOrder < arrayOfToolsSR_j [i3].sortingOrder) {
				maxSortingOrder = arrayOfToolsSR_j [i3].sortingOrder;
			}
		}
		for (int i4 = 0; i4 < arrayOfToolsSMI_j.Length; i4++) {
			if (maxSortingOrder < arrayOfToolsSMI_j [i4].sortingOrder) {
				maxSortingOrder = arrayOfToolsSMI_j [i4].sortingOrder;
			}
		}

		return maxSortingOrder;
	}


	/// <summary>
	/// Shifts the whole item so its lowest renderer lands on sortingOrder while keeping the gaps
	/// between parts. For example, orders 3, 5 and 7 with sortingOrder 20 become 20, 22 and 24. It
	/// also sets every renderer to the given sorting layer, which replaces the Drag_Layer set
	/// during a drag.
	/// </summary>
	public void ChangeMySortingOrderAccordingToPlace(int sortingOrder, string sortingLayerName="Default")
	{
		// The minimum is read once, before the loops overwrite the orders it is computed from.
		int minSortingOrderIs = GetLowestSortingOrder();
			
		SpriteRenderer[] arrayOfToolsSR_j= GetComponentsInChildren<SpriteRenderer>(true);
		Anima2D.SpriteMeshInstance[] arrayOfToolsSMI_j= GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
		int gapFromLowest = 0;
		for (int i3 = 0; i3 < arrayOfToolsSR_j.Length; i3++) {
			arrayOfToolsSR_j [i3].sortingLayerName = sortingLayerName;
			gapFromLowest = arrayOfToolsSR_j [i3].sortingOrder - minSortingOrderIs;
			arrayOfToolsSR_j [i3].sortingOrder = sortingOrder + gapFromLowest;
		}
		for (int i4 = 0; i4 < arrayOfToolsSMI_j.Length; i4++) {
			arrayOfToolsSMI_j [i4].sortingLayerName = sortingLayerName;
			gapFromLowest = arrayOfToolsSMI_j [i4].sortingOrder - minSortingOrderIs;
			arrayOfToolsSMI_j [i4].sortingOrder = sortingOrder + gapFromLowest;
		}
	}

	/// <summary>
	/// Prefers the area's sounds and falls back to this item's own; if both are empty nothing
	/// plays. Random.Range with int bounds excludes the upper bound, so every index is valid.
	/// </summary>
	protected void PlayARandomPlaceOrItemSound(AudioClip[] PODSounds)
	{
		if(PODSounds.Length!=0)
		{
			AudioClip ac_j=PODSounds [UnityEngine.Random.Range(0, PODSounds.Length)];
			SoundManager.instance.PlayEffect (ac_j);
			return;
		}
		else if(arrayOfObjectPlacedSounds.Length!=0)
		{
			AudioClip ac_j=arrayOfObjectPlacedSounds[UnityEngine.Random.Range(0, arrayOfObjectPlacedSounds.Length)];
			SoundManager.instance.PlayEffect (ac_j);
		}
	}

	/// <summary>
	/// Returns the item to its Start parent, local position, scale, rotation, drag permission and
	/// draw order.
	/// </summary>
	protected void ResetMe()
	{
		transform.parent = initParent;
		transform.localScale = originalScale;
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;

		isAllowToDrag = initAllowToDrag;

		ChangeMySortingOrderAccordingToPlace (initSortingOrder);
	}
}
