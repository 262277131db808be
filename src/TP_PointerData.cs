/*
 * Reports pointer hover to static flags on TP_Manager: a layer object also records itself as the
 * entered layer, while a trash object sets only the trash flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TP_PointerData : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public bool isTrash;

	public void OnPointerEnter (PointerEventData eventData){
		if (!isTrash){
			TP_Manager.pointerOnLayer = true;
			TP_Manager.pointerEnteredLayer = gameObject;
		}
		else
			TP_Manager.pointerOnTrash = true;
	}

	public void OnPointerExit (PointerEventData eventData){
		if (!isTrash){
			TP_Manager.pointerOnLayer = false;
			TP_Manager.pointerEnteredLayer = null;
		}
		else
			TP_Manager.pointerOnTrash = false;
	}
}
