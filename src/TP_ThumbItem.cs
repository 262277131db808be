/*
 * Drives a thumbnail in an item picker. Non-draggable thumbs apply their item when clicked.
 * Draggable ones spawn a scaled, masked copy that follows the pointer. If the copy is dropped
 * while TP_Manager reports the pointer over a layer, the item is applied there. The static
 * draggedObject on TP_Manager lets only one thumb drag at a time, and each thumb's first child
 * serves as its selection marker, cleared across siblings before a new one is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TP_ThumbItem : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {
	[HideInInspector]
	public bool isDraggable;
	[HideInInspector]
	public int itemNumber;
	[HideInInspector]
	public TP_Manager managerInstance;
	[HideInInspector]
	public TP_ITEM_TYPE itemType;

	private GameObject draggedObject;
	private Transform objectTransform;
	private Vector3 offSet;

	void Start (){
		if(!isDraggable)
			GetComponent<Button> ().onClick.AddListener (OnClickThumb);
		else
			objectTransform = transform;
	}

	public void OnBeginDrag (PointerEventData pointerData){
		// The static slot stops a second drag from starting while another thumb holds it; OnDrag
		// and OnEndDrag act only for the thumb that claimed it.
		if (isDraggable && TP_Manager.draggedObject == null){
			TP_Manager.draggedObject = gameObject;
			draggedObject = Instantiate (gameObject, transform.root, true) as GameObject;
			// The world-space gap between pointer and copy keeps the copy from jumping under the
			// pointer, and z is pinned to 60 to match the positions set in OnDrag.
			offSet = Camera.main.ScreenToWorldPoint (GetMouseScreenPoint()) - draggedObject.transform.position;
			offSet.z = 60;

			draggedObject.AddComponent <IgnoreRaycast>();
			draggedObject = managerInstance.AddCircleMask (draggedObject);
			draggedObject.transform.localScale = Vector3.one * 0.35f;
			draggedObject.transform.GetChild (0).localScale = Vector3.one * 3f;
			draggedObject.AddComponent <IgnoreRaycast> ();
		}
	}

	public void OnDrag (PointerEventData pointerData){
		if (isDraggable && TP_Manager.draggedObject == gameObject){
			Vector3 newPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition) - offSet;
			newPosition.z = 60;

			draggedObject.transform.position = newPosition;
		}
	}
		
	public void OnEndDrag (PointerEventData pointerData){
		if (isDraggable && TP_Manager.draggedObject == gameObject){
			TP_Manager.draggedObject = null;

			// Sticker thumbs sit one level deeper, so their markers are cleared among the
			// grandparent's children.
			if (itemType != TP_ITEM_TYPE.STICKERS){
				for (int i = 0; i < transform.parent.childCount; i++)
					transform.parent.GetChild(i).GetChild(0).gameObject.SetActive (false);
			}
			else{
				for (int i = 0; i < transform.parent.parent.childCount; i++)
					transform.parent.parent.GetChild(i).GetChild(0).gameObject.SetActive (false);
			}

			if (TP_Manager.pointerOnLayer){
				// Colour items pass the tint of the thumb's second child and no position, while
				// other items pass white and the drop position.
				if (itemType != TP_ITEM_TYPE.COLOR)
					managerInstance.ApplyDraggableItem (itemType, itemNumber, Color.white, draggedObject.transform.position);
				else
					managerInstance.ApplyDraggableItem (itemType, itemNumber, transform.GetChild (1).GetComponent <Image> ().color, Vector3.zero);

				if (itemType != TP_ITEM_TYPE.STICKERS)
					transform.FindChild ("Selected").gameObject.SetActive (true);
				else
					transform.parent.FindChild ("Selected").gameObject.SetActive (true);
			}

			Destroy (draggedObject);
		}
	}

	public void OnClickThumb (){
		for (int i = 0; i < transform.parent.childCount; i++)
			transform.parent.GetChild (i).GetChild (0).gameObject.SetActive (false);

		managerInstance.ApplyTappableItem (itemType, itemNumber);
		transform.FindChild ("Selected").gameObject.SetActive (true);

		if (itemType == TP_ITEM_TYPE.TEAPOT)
			managerInstance.currentTeaPot = itemNumber;
	}

	private Vector3 GetMouseScreenPoint (){
		Vector3 mousePoint = Input.mousePosition;
		mousePoint.z = objectTransform.position.z;
		return mousePoint;
	}
}
