/*
 * Shows the reward amount from popUpData.description and three navigation buttons that depend on
 * SessionData.CURRENT_CHARACTER. Home is always shown. HOGA shows map and hides play, ASHLYNN does
 * the reverse, and other characters leave both as the prefab has them. Each button plays a tap
 * sound and calls its delegate in popUpData; map and play then close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardsPopUp : MonoBehaviour
{
	public PopUpInfo 				popUpData;
	
	private Text 					acorns;
	private Button 					homeButton;
	private Button 					mapButton;
	private Button 					playButton;
	
	public void Init()
	{
		acorns = transform.FindChild("Acorns").GetComponent<Text>();
		homeButton = transform.FindChild("BG/Button_Home").GetComponent<Button>();
		mapButton = transform.FindChild("BG/Button_Map").GetComponent<Button>();
		playButton = transform.FindChild("BG/Button_Play").GetComponent<Button>();

		EnableButtons (true, false);

		homeButton.onClick.AddListener(OnClickHome);
		mapButton.onClick.AddListener(OnClickMap);
		playButton.onClick.AddListener(OnClickPlay);

		acorns.text = popUpData.description;
	}
	
	void Update()
	{
		
	}
	
	public void OnClickHome()
	{
		SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
		// For characters other than HOGA, the popup and the isPopUpOpen flag stay as they are
		// after homeDelegate runs.
		popUpData.homeDelegate();

		if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.HOGA)
		{
			ClosePopUp();
		}
	}
	
	public void OnClickMap()
	{
		SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
		popUpData.yesDelegate();
		ClosePopUp();
	}
	
	public void OnClickPlay()
	{
		SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
		popUpData.playDelegate();
		ClosePopUp();
	}
	
	public void ClosePopUp()
	{
		Utility.sharedInstance.isPopUpOpen = false;
		Destroy(gameObject);
	}
	
	void EnableButtons(bool isActive, bool inActive)
	{
		homeButton.gameObject.SetActive(isActive);

		if (SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.HOGA)
		{
			mapButton.gameObject.SetActive(isActive);
			playButton.gameObject.SetActive(inActive);
		}
		else
		if( SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.ASHLYNN)
		{
			playButton.gameObject.SetActive(isActive);
			mapButton.gameObject.SetActive(inActive);
		}

	}

}
