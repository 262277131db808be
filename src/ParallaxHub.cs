/*
 * Drives the hub parallax: each layer's local position is the scrolled Content position multiplied
 * by that layer's speed, recomputed on scroll, during animated centring and in Start. Start also
 * marks products bought through IAP as purchased in the store data. It shows lock images for
 * activities that are not purchased and restores positions that SessionData.HUB_POSITIONS kept
 * from an earlier visit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class ParallaxScrolls
{
	public Transform content;
	public float speed;
}

public class ParallaxHub : MonoBehaviour
{
	private Transform myContent;
	public List<ParallaxScrolls> AllLayers;
	public List<LockedData> LockItems;
	private Vector3 gardenCenterPosition;
	private Vector3 biosCenterPosition;


	void Start ()
	{


		StoreDataHandler.sharedInstance.ReadJSONData ();
		//for storing data after IAP
		foreach (var pData in IAP.instance.purchasedProductList) {
			StoreDataHandler.StoreJsonData.PurchaseData.Find (x => x.productID == pData.productId).isPurchase = true;
			StoreDataHandler.sharedInstance.SaveDataToJSON ();
		}

		myContent = transform.FindChild ("Content");
		gardenCenterPosition = new Vector3 (-2800, 0, 0);
		biosCenterPosition = new Vector3 (-1450, 0, 0);


		SoundManager.Instance.PlayMusic ("Sounds/HubMusic", 1, true);
		// A null list means the hub has not been saved yet in this session; SaveHubData later
		// fills the empty list created here.
		if (SessionData.HUB_POSITIONS != null) {
			RetrieveHubData ();
		} else {
			SessionData.HUB_POSITIONS = new List<Vector3> ();
		}

		for (int i = 0; i < AllLayers.Count; i++) {
			// For example, with Content at x -1000 and a speed of 0.5 the layer sits at x -500;
			// layer positions just restored are recomputed here from the restored Content.
			AllLayers [i].content.localPosition = myContent.localPosition * AllLayers [i].speed;
		}
		UpdateStoreData ();
	}


	public void UpdateStoreData(){
		for (int i = 0; i < LockItems.Count; i++) {
			// The lock image shows while the product named by activityName is not purchased.
			LockItems [i].lockImage.SetActive(!StoreDataHandler.sharedInstance.IsproductPurchased(LockItems[i].activityName));
		}
	}

	public void OnScrolled (Vector2 pos)
	{
		for (int i = 0; i < AllLayers.Count; i++) {
			AllLayers [i].content.localPosition = myContent.localPosition * AllLayers [i].speed;
		}
	}

	public void SaveHubData ()
	{
		SessionData.HUB_POSITIONS.Clear ();
		for (int i = 0; i < AllLayers.Count; i++) {
			SessionData.HUB_POSITIONS.Add (AllLayers [i].content.localPosition);
		}

		// Content is appended last, after one entry per layer; RetrieveHubData depends on this
		// order and on AllLayers keeping the same count.
		SessionData.HUB_POSITIONS.Add (myContent.localPosition);
	}

	public void RetrieveHubData ()
	{
		for (int i = 0; i < AllLayers.Count; i++) {
			AllLayers [i].content.localPosition = SessionData.HUB_POSITIONS [i];
		}

		myContent.localPosition = SessionData.HUB_POSITIONS [SessionData.HUB_POSITIONS.Count - 1];
	}

	public void CenterForGarden (UnityAction callBack)
	{
		StartCoroutine (ScrollHub (myContent.localPosition, gardenCenterPosition, callBack));
	}

	public void CenterForBios (UnityAction callBack)
	{
		StartCoroutine (ScrollHub (myContent.localPosition, biosCenterPosition, callBack));
	}

	IEnumerator ScrollHub (Vector3 start, Vector3 target, UnityAction action)
	{
		float time = 0f;
		float totalTime = 0.4f;
		// Moves Content over 0.4 seconds; on the last frame time/totalTime can pass 1, which
		// Vector3.Lerp clamps to the target.
		while (time < totalTime) {
			time += Time.deltaTime;
			myContent.localPosition = Vector3.Lerp (start, target, time / totalTime);
			for (int i = 0; i < AllLayers.Count; i++) {
				AllLayers [i].content.localPosition = myContent.localPosition * AllLayers [i].speed;
			}

			yield return true;
		}

		action.Invoke ();

		// Once centred on the garden position the ScrollRect is disabled so the hub can't be
		// dragged; nothing in this class enables it again.
		if (target.x == gardenCenterPosition.x) {
			GetComponent<ScrollRect> ().enabled = false;
		}
	}

	public void AddAcornsCheat(){
		GameEconomyManager.AddAcorns (200);
	}
}
