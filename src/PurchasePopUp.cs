/*
 * Builds a purchase prompt from popUpData in Init. It shows either the Acorns or the Packs group
 * according to isAcornCurrency. PURCHASE_CONFIRMATION shows yes and no; any other type shows ok
 * and the header. For acorn currency it loads the thumbnail from Resources, fills the unlock and
 * cost texts, and wires the caller's delegates after its own sound-and-close handlers. Listeners
 * are added only in that branch. Each handler ends in ClosePopUp, which clears
 * Utility.sharedInstance.isPopUpOpen and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchasePopUp : MonoBehaviour
{
	public PopUpInfo 				popUpData;

	private GameObject 				acornsObject;
	private GameObject 				packsObject;
	private GameObject 				headerText;

	private Text 					unlockText;
	private Text 					acornsText;
	private Button 					yesButton;
	private Button 					noButton;
	private Button 					okButton;
	private Image 					thumbImage;

	public void Init()
	{
		yesButton = transform.FindChild("Bg/Button_Yes").GetComponent<Button>();
		noButton = transform.FindChild("Bg/Button_No").GetComponent<Button>();
		okButton = transform.FindChild("Bg/Button_Ok").GetComponent<Button>();
		acornsObject = transform.FindChild("Bg/Acorns").gameObject;
		packsObject = transform.FindChild("Bg/Packs").gameObject;
		headerText = transform.FindChild("Bg/Text_Header").gameObject;

		acornsObject.SetActive(popUpData.isAcornCurrency);
		packsObject.SetActive(!popUpData.isAcornCurrency);

		// These lookups run under acornsObject even when it was just deactivated, since
		// Transform.Find also finds inactive children.
		unlockText = acornsObject.transform.FindChild("Text_Unlock").GetComponent<Text>();
		acornsText = acornsObject.transform.FindChild("Text_Acorns").GetComponent<Text>();
		thumbImage = transform.FindChild("Bg/Image_Thumbnail").GetComponent<Image>();

		EnableButtons(popUpData.type == PopUpType.PURCHASE_CONFIRMATION);

		if(popUpData.isAcornCurrency)
		{
			thumbImage.sprite = Resources.Load<Sprite>(popUpData.imagePath);
			thumbImage.SetNativeSize();

			// SetNativeSize makes sizeDelta the sprite's pixel size. If either side exceeds 350,
			// the image is scaled by 0.8, so a 400 by 300 sprite shows at 320 by 240.
			if(thumbImage.GetComponent<RectTransform>().sizeDelta.x > 350 ||
				thumbImage.GetComponent<RectTransform>().sizeDelta.y > 350)
			{
				thumbImage.transform.localScale = Vector3.one * 0.8f;
			}

			unlockText.text = popUpData.description;
			acornsText.text = popUpData.acornsText;
			yesButton.onClick.AddListener(OnClickYes);
			yesButton.onClick.AddListener(popUpData.yesDelegate);
			if(popUpData.noDelegate != null)
			{
				noButton.onClick.AddListener(popUpData.noDelegate);
			}
			noButton.onClick.AddListener(OnClickNo);
			if(popUpData.okDelegate != null)
			{
				okButton.onClick.AddListener(popUpData.okDelegate);
			}
			okButton.onClick.AddListener(OnClickOkay);
		}

		Vector3 goalScale = transform.FindChild("Bg").transform.localScale * 1.1f;
		iTween.ScaleFrom(transform.FindChild("Bg").gameObject, iTween.Hash(
			"scale", goalScale, "time", 0.5f, "easeType", iTween.EaseType.easeInOutBack));
	}

	void Update()
	{
		// Escape closes only the information variant; a confirmation must be answered with a
		// button.
		if(Input.GetKeyDown(KeyCode.Escape) && (popUpData.type == PopUpType.PURCHASE_INFORMATION))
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
		headerText.gameObject.SetActive(!isActive);
	}
}
