/*
 * Opens a URL behind a parent gate. When online, ShowCaptchaScreen stores the URL and shows the
 * gate, and the gate's success callback opens that stored URL. When offline, it shows an
 * information popup instead.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class EulaAndPrivacy : MonoBehaviour 
{
	public GameObject firstPage;
	private string urlReceived;
	
	void Awake()
	{
		if(gameObject.name.Contains("Privacy"))
		{

			return;
		}

	}

	void Success()
	{
		Debug.Log("yes");
		Application.OpenURL(urlReceived);
	}

	void Failure()
	{
		Debug.Log("no");
	}

	/// <summary>
	/// Places the no-network prefab under the object named Canvas at scale 1, with zero sizeDelta,
	/// at the local origin.
	/// </summary>
	void showNoNetWorkAlert()
	{
		GameObject canvas = GameObject.Find("Canvas");
		GameObject noNetworkAlert = Instantiate(Resources.Load("Prefabs/Common/NoNetworkPopUp")) as GameObject;
		noNetworkAlert.transform.parent =canvas.transform;
		noNetworkAlert.GetComponent<RectTransform> ().localScale = new Vector3(1,1,1);
		noNetworkAlert.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 0);
		noNetworkAlert.GetComponent<RectTransform> ().localPosition = new Vector3 (0,0,0);
	}

	public void ShowCaptchaScreen(string particularURL)
	{
		if(Utility.CheckInternetConnectivity())
		{
			// Stored before the gate opens because Success reads it later; a second call before
			// the gate resolves replaces it.
			urlReceived =particularURL;
			ParentGateInfo info  = new ParentGateInfo();
			info.SuccessDelegate += Success;
			info.FailureDelegate += Failure;
			Utility.sharedInstance.CreateParentGate(info,transform.root);
		}
		else
		{
			PopUpInfo info = new PopUpInfo();
			info.description = Localization.instance.GetLocalizedText("You need an Internet connection");
			info.type = PopUpType.INFORMATION;
			Utility.sharedInstance.CreatePopUp(info,transform.root);
		}
	}
		
	private void LoadDeviceSpecificData(string deviceName)
	{
		if(deviceName == "Android")
		{

		}
		else if(deviceName =="iOS")
		{

		}
	}
}
