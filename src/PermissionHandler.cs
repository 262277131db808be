/*
 * Gates the game on the Android storage permission. At Start it reads the permission status and
 * either loads the Launch scene or shows a popup explaining why the permission is needed. canQuit
 * records which message is shown, so the popup's OK button either asks again or quits the app.
 * Answers to a request arrive through PermissionResponseCallback, which is subscribed in Awake and
 * removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PermissionHandler : MonoBehaviour
{
	public Transform mPopUp;
	bool canQuit = false;

	void Awake()
	{
		// subscribe to this event first
		NoodlePermissionGranter.PermissionRequestCallback += PermissionResponseCallback;
	}

	void OnDestroy()
	{
		NoodlePermissionGranter.PermissionRequestCallback -= PermissionResponseCallback;
	}

	void Start()
	{
		GetPermissionStatus ();
	}

	/// <summary>
	/// This invokes the permission request for WriteStorage at runtime.
	/// </summary>
	public void AskForPermissions()
	{
		// we request android.permission.WRITE_EXTERNAL_STORAGE
		NoodlePermissionGranter.GrantPermission(NoodlePermissionGranter.NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE);
	}

	public void GetPermissionStatus()
	{
		int status = NoodlePermissionGranter.GetPermissionStatus();

		// -1 goes straight to Launch. 0 shows the short message and lets OK ask again, and 1 shows
		// the long message and makes OK quit. Any other value leaves the popup as it is.
		if(status == -1)
			SceneManager.LoadScene ("Launch");
		else if(status == 0)
		{
			mPopUp.gameObject.SetActive (true);
			mPopUp.FindChild ("Text").GetComponent<Text> ().text = GetLocalisedText (1);
			canQuit = false;
		}
		else if(status == 1)
		{
			mPopUp.gameObject.SetActive (true);
			mPopUp.FindChild ("Text").GetComponent<Text> ().text = GetLocalisedText (2);
			canQuit = true;
		}	
	}

	/// <summary>
	/// Permissions the response callback.
	/// </summary>
	/// <param name="isPermissionGranted">If set to <c>true</c> is permission granted.</param>
	/// <param name="isAlwaysDeny">If set to <c>true</c> is always deny.</param>
	public void PermissionResponseCallback(bool isPermissionGranted, bool isAlwaysDeny)
	{
		// An always-deny answer outranks isPermissionGranted and leads to quitting through
		// OnPopupOk. Otherwise a denial shows the short text again and a grant loads Launch.
		if(!isAlwaysDeny)
		{
			canQuit = false;

			if(!isPermissionGranted)
			{
				mPopUp.gameObject.SetActive (true);
				mPopUp.FindChild ("Text").GetComponent<Text> ().text = GetLocalisedText (1);
			}
			else
			{
				SceneManager.LoadScene ("Launch");
			}
		}
		else
		{
			mPopUp.gameObject.SetActive (true);
			mPopUp.FindChild ("Text").GetComponent<Text> ().text = GetLocalisedText (2);
			canQuit = true;
		}
	}

	public void OnPopupOk()
	{
		mPopUp.gameObject.SetActive (false);
		if (!canQuit) {
			AskForPermissions ();
		} else {
			Application.Quit ();
		}
	}



	string GetLocalisedText(int textNum)
	{
		string shortText = string.Empty, longText = string.Empty;
		string systemLanguage = Application.systemLanguage.ToString ();
		// Takes the first two letters of the Unity SystemLanguage name, so English gives en.
		// Languages other than Spanish get the English text.
		string language = systemLanguage.Substring (0, 2).ToLower ();

		if (systemLanguage == "Spanish")
			language = "es";
		
		switch(language)
		{
		case "es":
		case "sp":
			{
				shortText = "Welliewishers requiere que habilite el permiso de almacenamiento para guardar los datos del juego.";
				longText = "Welliewishers requiere que habilite el permiso de almacenamiento para guardar los datos del juego. Para hacer esto, vaya a Settings/Apps/Welliewishers/Permissions (Configuración/Aplicaciones/Welliewishers/Permisos).";
			}
			break;
		case "en":
		default:
			{
				shortText = "Welliewishers requires that you enable the Storage permission in order to save your in-game data.";
				longText = "Welliewishers requires that you enable the Storage permission in order to save your in-game data. To do this, please go to the Settings/Apps/Welliewishers/Permissions.";
			}
			break;
		}

		// Any value other than 1 returns the long text, which adds the settings path.
		if(textNum == 1) 
			return shortText;
		else
			return longText;
	}
}
