/*
 * Sets up a prefab popup from popUpData when Init is called. Confirmation types show yes and no;
 * information shows only ok. It wires the caller's delegates alongside its own close handlers and
 * sizes the description. Each handler plays a sound and ends in ClosePopUp, which clears
 * Utility.sharedInstance.isPopUpOpen and destroys the object. Init then plays a scale-in tween
 * and, if autoDestroy is set, schedules ClosePopUp after destroyTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopUp : MonoBehaviour
{
	public PopUpInfo popUpData;
	
	private Text 					description;
	private Button 					yesButton;
	private Button 					noButton;
	private Button 					okButton;

	public void Init()
	{
		description = transform.FindChild("Bg/Text_Description").GetComponent<Text>();
		yesButton = transform.FindChild("Bg/Button_Yes").GetComponent<Button>();
		noButton = transform.FindChild("Bg/Button_No").GetComponent<Button>();
		okButton = transform.FindChild("Bg/Button_Ok").GetComponent<Button>();

		if(popUpData.type == PopUpType.CONFIRMATION || popUpData.type == PopUpType.CONFIRMATION_CHARACTER)
		{
			EnableButtons(true);
			// Runtime listeners run in the order added, so the sound and close come before
			// yesDelegate, which still runs because Destroy takes effect at the end of the frame.
			yesButton.onClick.AddListener(OnClickYes);
			yesButton.onClick.AddListener(popUpData.yesDelegate);
			if(popUpData.noDelegate != null)
			{
				noButton.onClick.AddListener(popUpData.noDelegate);
			}
			noButton.onClick.AddListener(OnClickNo);

			if(popUpData.type == PopUpType.CONFIRMATION_CHARACTER)
			{
				// The character variant keeps Image_Char visible, so the text is shifted right and
				// narrowed to 548; the other layouts hide it and use the full 948 width.
				description.GetComponent<RectTransform>().anchoredPosition = new Vector2(207.0f, 19f);
				description.GetComponent<RectTransform>().sizeDelta = new Vector2(548, 432);
			}
			else
			{
				transform.FindChild("Bg/Image_Char").gameObject.SetActive(false);
				description.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.0f, 19f);
				description.GetComponent<RectTransform>().sizeDelta = new Vector2(948, 432);
			}
		}
		else if(popUpData.type == PopUpType.INFORMATION)
		{
			EnableButtons(false);
			transform.FindChild("Bg/Image_Char").gameObject.SetActive(false);
			description.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.0f, 19f);
			description.GetComponent<RectTransform>().sizeDelta = new Vector2(948, 432);

			if(popUpData.okDelegate != null)
			{
				okButton.onClick.AddListener(popUpData.okDelegate);
			}
			okButton.onClick.AddListener(OnClickOkay);
		}



		description.text = popUpData.description;

		Vector3 goalScale = transform.FindChild("Bg").transform.localScale * 1.1f;
		iTween.ScaleFrom(transform.FindChild("Bg").gameObject, iTween.Hash(
			"scale", goalScale, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack));

		if(popUpData.autoDestroy)
		{
			Invoke("ClosePopUp", popUpData.destroyTime);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && (popUpData.type == PopUpType.INFORMATION))
		{
			Utility.sharedInstance.isPopUpOpen = false;
			Destroy(gameObject);
		}
	}

	public void OnClickYes()
	{
		SoundManager.Instance.PlayClip("Sounds/Popup_YES",1.0f,false);
		ClosePopUp();
	}

	public void OnClickNo()
	{
		SoundManager.Instance.PlayClip("Sounds/Popup_NO",1.0f,false);
		ClosePopUp();
	}

	public void OnClickOkay()
	{
		SoundManager.Instance.PlayClip("Sounds/Popup_OK",1.0f,false);
		ClosePopUp();
	}

	public void ClosePopUp()
	{
		Utility.sharedInstance.isPopUpOpen = false;
		Destroy(gameObject);
	}

	void EnableButtons(bool isActive)
	{
		yesButton.gameObject.SetActive(isActive);
		noButton.gameObject.SetActive(isActive);
		okButton.gameObject.SetActive(!isActive);
	}
}
