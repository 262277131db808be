/*
 * Click handler on each placed hidden item. The static flags are shared by every item and by
 * HOG_Level_Info: a click clears both, pulses the item, then reports its numeric name and destroys
 * itself. The level sets both flags again once the tick fill ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class HOG_Object_Item : MonoBehaviour {
	public HOG_Level_Info levelInstance;
	public static bool canClickObject;
	public static bool isFullTick;
	public void OnClickItem(){
       
        // At tutorial step 3 clicks on items are ignored.
        if (levelInstance.GetTutorialStep() == 3)
            return;

        if (canClickObject) {
			Instantiate(Resources.Load("Prefabs/Effects/HOGItemFound"), this.transform, false);
			canClickObject = false;
			isFullTick = false;
			SoundManager.Instance.PlayClip ("Sounds/Camille Section/tap");
			Vector3 scaleSize = this.transform.localScale * 1.2f;

			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", scaleSize, "time", 0.2f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject,"oncomplete","oncomplete_2"));
		}
	}
	public void oncomplete_2(){
		// The object name must be all digits, or int.Parse throws; PopulateLevel names items after
		// their sprite.
		levelInstance.UpdateObjectsFound(int.Parse(this.name));
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Scrolls the ScrollRect two levels up to this item: the item's position in the content,
	/// divided by the content size and clamped, gives the normalized position, so local x 500 in
	/// content 2000 wide gives 0.25.
	/// </summary>
	public void ActivateHintAnimation(){
		Vector3 worldSpacePos = this.transform.parent.TransformPoint (this.transform.localPosition);
		Vector3 trayItemPos = this.transform.parent.parent.InverseTransformPoint (worldSpacePos);
		Vector3 newpos = trayItemPos - this.transform.parent.localPosition;
		Vector2 trayItemSize = this.transform.parent.GetComponent<RectTransform> ().sizeDelta;
		this.transform.parent.parent.GetComponent<ScrollRect> ().horizontalNormalizedPosition = Mathf.Clamp01 (newpos.x / trayItemSize.x);
		this.transform.parent.parent.GetComponent<ScrollRect> ().verticalNormalizedPosition = Mathf.Clamp01 (newpos.y / trayItemSize.y);
	}
}
