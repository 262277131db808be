/*
 * Shared helpers reached through one lazily created instance: screen-ratio matching, popups and a
 * parent gate built from Resources prefabs, hierarchy and time helpers, and a blocking web probe.
 * CreatePopUp picks a prefab by popup type. For rewards it fills in the amount and trophy for the
 * active character before the popup's Init runs. CreatePopUp and CreateParentGate set the
 * isPopUpOpen and isParentGateOpen flags. CheckInternetConnectivity reads the start of a page
 * through GetHtmlFromUri and keeps the outcome in a static flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.IO;
using System;

public class Utility
{
	private static Utility instance;
	public static Utility sharedInstance
	{
		get
		{
			if(instance==null)
			{
				instance = new Utility();
			}
			return instance;
		}
	}


	public bool isPopUpOpen;
	public bool isParentGateOpen;

	public EAspectRatio FindTheAspectRatio()
	{
		// Ratios are checked in order and the first one within tolerance wins: 1920x1080 gives
		// 1.778 and 1024x768 gives 1.333.
		float aRatio = (float)Screen.width / Screen.height;
		if(IsApproximately(aRatio,1.777f))
		{
			return EAspectRatio.IPHONE5;
		}
		else if(IsApproximately(aRatio,1.6f))
		{
			return EAspectRatio.ANDROID;
		}
		else if(IsApproximately(aRatio,1.5f))
		{
			return EAspectRatio.IPHONE4;
		}
		else if(IsApproximately(aRatio,1.333f))
		{
			return EAspectRatio.IPAD;
		}
		else if(IsApproximately(aRatio,2.372f))
		{
			return EAspectRatio.ANDROID2;
		}
		else if(IsApproximately(aRatio,1.66f))
		{
			return EAspectRatio.IPHONE5;
		}
		else if(IsApproximately(aRatio,1.7f))
		{
			return EAspectRatio.ANDROID;
		}
		else
		{
			return EAspectRatio.NONE;
		}
	
	}
	/// <summary>
	/// The comparison is strict, so a difference of exactly the tolerance does not count as a
	/// match.
	/// </summary>
	public bool IsApproximately(float a,float b, float tolerance=0.05f)
	{
		return Mathf.Abs( a - b ) < tolerance;
	}

	public void CreatePopUp(PopUpInfo info,Transform parent)
	{
		GameObject popUp = null;
		// Each branch sets popUpData before calling Init, so the popup builds itself from the
		// given info.
		if(info.type == PopUpType.REWARDS)
		{
			popUp = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/RewardsPopup2"),parent,false) as GameObject;
			popUp.GetComponent<RewardsPopUp>().popUpData = info;

			// The hidden-object game's rewards depend on the level type.
			if(SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.CAMILLE)
			{
					HandleRewardsDisplay(popUp,info);
			}
			else if(SessionData.CURRENT_CHARACTER == ECHARACTER_TYPES.ASHLYNN)
			{
				TP_RewardsDisplay(popUp,info);
			}


			popUp.GetComponent<RewardsPopUp>().Init();
		}
		else if(info.type == PopUpType.PURCHASE_CONFIRMATION
		||info.type == PopUpType.PURCHASE_INFORMATION)
		{
			popUp = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/PurchasePopUp"),parent,false) as GameObject;
			popUp.GetComponent<PurchasePopUp>().popUpData = info;
			popUp.GetComponent<PurchasePopUp>().Init();
		}
		else
		{
			popUp = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/PopUp"),parent,false) as GameObject;
			popUp.GetComponent<PopUp>().popUpData = info;
			popUp.GetComponent<PopUp>().Init();
		}
		// Every popup gets the same name, whatever its type.
		popUp.name = Const.POPUP_PREFAB;
		isPopUpOpen = true;
	}

	void HandleRewardsDisplay(GameObject popup,PopUpInfo info)
	{
		// Each difficulty sets the shown amount and adds the same number of acorns at once, so
		// showing this popup grants the reward. STORY also relabels the board; other level types
		// change nothing.
		switch (SessionData.CURRENT_HOG_LEVEL_TYPE)
		{
			case HOG_LEVEL_TYPE.STORY:
			{
				info.description = "50";
				popup.GetComponent<RewardsPopUp>().popUpData = info;
				popup.transform.FindChild("BG/Trophy _Medium/Image_Board/Text").GetComponent<Text>().text=Localization.instance.GetLocalizedText("Story");
				GameEconomyManager.AddAcorns(50);
				break;
			}
			case HOG_LEVEL_TYPE.EASY:
			{
				info.description = "10";
				popup.GetComponent<RewardsPopUp>().popUpData = info;
				popup.transform.FindChild("BG/Trophy_Easy").gameObject.SetActive(true);
				popup.transform.FindChild("BG/Trophy _Medium").gameObject.SetActive(false);
				popup.transform.FindChild("BG/Trophy_hard").gameObject.SetActive(false);
				GameEconomyManager.AddAcorns(10);
				break;
			}
			case HOG_LEVEL_TYPE.MEDIUM:
			{
				info.description = "15";
				popup.GetComponent<RewardsPopUp>().popUpData = info;
				popup.transform.FindChild("BG/Trophy_Easy").gameObject.SetActive(false);
				popup.transform.FindChild("BG/Trophy _Medium").gameObject.SetActive(true);
				popup.transform.FindChild("BG/Trophy_hard").gameObject.SetActive(false);
				GameEconomyManager.AddAcorns(15);
				break;
			}
			case HOG_LEVEL_TYPE.HARD:
			{
				info.description = "20";
				popup.GetComponent<RewardsPopUp>().popUpData = info;
				popup.transform.FindChild("BG/Trophy_Easy").gameObject.SetActive(false);
				popup.transform.FindChild("BG/Trophy _Medium").gameObject.SetActive(false);
				popup.transform.FindChild("BG/Trophy_hard").gameObject.SetActive(true);
				GameEconomyManager.AddAcorns(20);
				break;
			}
			
		}

	}

	void TP_RewardsDisplay(GameObject popup, PopUpInfo info)
	{
		// The object named ashlynn must exist even in story mode, because this lookup runs before
		// the branch.
		TP_Manager ashlynn = GameObject.Find("ashlynn").GetComponent<TP_Manager>();

		// Challenge 0 is handled as story mode with a fixed grant of 50 acorns. Other challenges
		// show totalRewards only when CheckCriteria leaves criteriaCount at 4 or more, and show 0
		// otherwise.
		if(TP_DataHandler.ChallengeJsonData.currentChallenge == 0) //Story Mode
		{
			info.description = "50";
			popup.GetComponent<RewardsPopUp>().popUpData = info;
			popup.transform.FindChild("BG/Trophy _Medium/Image_Board/Text").GetComponent<Text>().text=Localization.instance.GetLocalizedText("Story");
			GameEconomyManager.AddAcorns(50);
		}
		else
		{
			ashlynn.CheckCriteria();

			if(TP_Manager.criteriaCount >= 4)
			{
				info.description = TP_Manager.totalRewards.ToString();
				popup.GetComponent<RewardsPopUp>().popUpData = info;
				popup.transform.FindChild("BG/Trophy _Medium/Image_Board/Text").GetComponent<Text>().text=Localization.instance.GetLocalizedText("Challenge");
			}
			else
			{
				info.description = "0";
				popup.GetComponent<RewardsPopUp>().popUpData = info;
				popup.transform.FindChild("BG/Trophy _Medium/Image_Board/Text").GetComponent<Text>().text=Localization.instance.GetLocalizedText("Challenge");
			}
		}
	} 

	public void CreateParentGate(ParentGateInfo info,Transform parent)
	{
		// Only one gate exists at a time: the flag is set below and is never cleared in this
		// class, so later calls do nothing while it stays true.
		if(!isParentGateOpen)
		{
			SoundManager.Instance.PlayClip("Sounds/Store/parent gate_drop down");
			GameObject popUp = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/ParentGate"),parent,false) as GameObject;
			popUp.GetComponent<ParentGate>().pgInfo = info;
			popUp.GetComponent<ParentGate>().Init();
			isParentGateOpen = true;
			// MoveFrom places the PG child at y = 8 and bounces it to its laid-out position over
			// one second.
			iTween.MoveFrom(popUp.transform.FindChild("PG").gameObject,iTween.Hash("y",8,"easetype",iTween.EaseType.easeOutBounce,"time",1));
		}
	}
	/// <summary>
	/// To Check whether the GameObject is present in hierarchy by gameObject name
	/// </summary>
	/// <returns><c>true</c> If is in hierarchy, <c>false</c> otherwise.</returns>
	/// <param name="objName">Object name.</param>
	public bool GetObjectActiveInHierarchy(string objName)
	{
		// The first else pairs with the inner if and the second with the outer one, so a missing
		// object reaches the last branch.
		GameObject obj = GameObject.Find(objName);
		if(obj != null)
		if(obj.activeInHierarchy)
		{
			Debug.Log(objName + " is active in hierarchy");
			return true;
		}
		else
		{
			Debug.Log(objName + " is not active in hierarchy");
			return false;
		}
		else
		{
			Debug.Log(objName + " is not present in hierarchy");
			return false;
		}
	}


	public double GetTimeStampFromDate(DateTime currentTime)
	{
		
		DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Keeps only the integer seconds from the invariant number format.
		string[] seconds = (currentTime-epochTime).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
		// Example: 1500000000.75 seconds after the epoch becomes 1500000000.
		return double.Parse(seconds[0]);
	}

	public double GetTargetTimeStamp(double timeStamp,double targetHours)
	{
		// The result is the current UTC time plus targetHours, in whole seconds since the epoch;
		// for example, 2 hours adds 7200.
		DateTime targetTime = DateTime.UtcNow.AddHours(targetHours);
		return GetTimeStampFromDate(targetTime);

	}

	public Text GetAcornsText(Transform currentObject)
	{
		// The search starts at the root of the given object, so it works for any object whose root
		// holds HUD/Acorns/Text.
		return currentObject.root.FindChild("HUD/Acorns/Text").GetComponent<Text>();
	}

	public static string GetHtmlFromUri(string resource)
    {
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		// GetResponse blocks the caller until a reply arrives or this 3000 ms timeout passes.
		req.Timeout = 3000; //milliseconds, times out in 3seconds
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				// Only status codes from 200 to 298 count. Any other status returns an empty
				// string, and any exception, including the timeout, is caught below.
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
					{
						// Only the first 80 characters are read; slots past the end of a shorter page
						// stay as '\0' and are still appended to the result.
						char[] cs = new char[80];
						reader.ReadBlock(cs, 0, cs.Length);
						foreach(char ch in cs)
						{
							html +=ch;
						}
					}
				}
			}
		}
		catch
		{
			return string.Empty;
		}
		return html;
	}

	public static void DisableAllchild(Transform parent)
	{
		// Only direct children are deactivated; grandchildren keep their own active flag but are
		// hidden along with their parent.
		for(int i=0;i<parent.childCount;i++)
		{
			parent.GetChild(i).gameObject.SetActive(false);
		}
	}

	public string GetFormattedTime(int seconds)
	{
		string t;
		// Ten million ticks make one second, so the value is read as a time of day: 3725 gives
		// 1:2:5hours and 125 gives 2:5minutes. Nothing is zero-padded, and hours wrap past a full
		// day.
		DateTime dt = new DateTime((seconds)*10000000L);
		t = dt.Hour+":"+dt.Minute+":"+dt.Second+"hours";
		if(dt.Hour==0)
		{
			t = dt.Minute+":"+dt.Second+"minutes";
		}
		if(dt.Hour==0&&dt.Minute==0)
		{
			t = dt.Second+"seconds";          
		}
		return t;
	}

	/// <summary>
	/// Starts true and is changed only by CheckInternetConnectivity.
	/// </summary>
	public static bool internetConnectionAvailable=true;
	public static bool CheckInternetConnectivity()
	{
		// A reply counts as online only if its first 80 characters contain the marker text, so an
		// empty, failed or unexpected page sets the flag to false.
		string htmlText = GetHtmlFromUri("http://google.com");
		if(string.IsNullOrEmpty(htmlText))
		{
			internetConnectionAvailable = false;
			return false;
		}
		else if(!htmlText.Contains("schema.org/WebPage"))
		{
			internetConnectionAvailable = false;
			return false;
		}
		else
		{
			internetConnectionAvailable = true;
			return true;
		}
	}
}
