/*
 * A map button for one level that shows the localized "Level" text plus its number. On a tap, if
 * the story is done and no other tap is pending, it pulses, returns to unit scale, waits 0.35 s
 * and opens the level through hogHandler.EnableChallengeMode. Without a handler it shows a
 * coming-soon pop-up instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HOG_Map_Item : MonoBehaviour {
	public HOG_Handler hogHandler;
	[HideInInspector] public LevelMap hogLevelMapInfo;

	public void Init(){
		transform.FindChild ("Text").GetComponent<Text> ().text = Localization.instance.GetLocalizedText ("Level") + hogLevelMapInfo.LevelNumber;
	}

	public void UpdateStatus(){
		transform.FindChild ("Text").GetComponent<Text> ().text = Localization.instance.GetLocalizedText ("Level") + hogLevelMapInfo.LevelNumber;
	}

	public void OnClickLevelMap(){
		if (hogHandler == null) {
			PopUpInfo popInfo = new PopUpInfo ();
			popInfo.type = PopUpType.INFORMATION;
			popInfo.description = Const.COMING_SOON;
			Utility.sharedInstance.CreatePopUp (popInfo, transform.root);
			return;
		}
		if (!hogHandler.IsStoryCompleted ()) {
			return;
		}
		// hogHandler.isTap is shared by the map, so a second tap anywhere is ignored until
		// LoadLevel clears it.
		if (hogHandler.IsStoryCompleted () && !hogHandler.isTap){
			SoundManager.Instance.PlayClip ("Sounds/Camille Section/tap_object");
			hogHandler.isTap = true;
			Vector3 scaleSize = transform.localScale * 1.2f;
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", scaleSize, "time", 0.2f, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject,"oncomplete","oncomplete_2","oncompleteparams",this.gameObject));
		}
	}
	public void oncomplete_2(GameObject obj) {
		iTween.Stop (obj);
		// Scales back to Vector3.one rather than the button's previous scale, then starts loading.
		iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easeType", iTween.EaseType.linear));
		StartCoroutine("LoadLevel");
	}

	IEnumerator LoadLevel(){
		yield return new WaitForSeconds(0.35f);
		hogHandler.EnableChallengeMode (hogLevelMapInfo.LevelNumber,hogLevelMapInfo.CompletedLevel);
		hogHandler.isTap = false;
	}
}
