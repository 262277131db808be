/*
 * Runs a four-step tutorial overlay. Each call to OnClickNext advances a step counter, and
 * DisplayScreen then sets the popup text, toggles two masks and a hand pointer, and moves them to
 * fixed positions chosen by the screen aspect ratio. Init must run first, because it loads the
 * overlay prefab and looks up every object the steps use. Step four hands control to a chain of
 * coroutines that slide the hand and the background up, down, right and left, each move started by
 * the hand's coroutine when the previous one ends. The chain finishes after the down move on
 * ANDROID2 or after the left move on the other listed aspects; there it records completion in
 * PlayerPrefs and destroys the overlay and this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class DirectionalTutorial : MonoBehaviour
{
    GameObject Overlay;
    Text displayText;
    GameObject Mask1;
    public Transform TrayItem;
    GameObject Mask2;
    public Transform HiddenItem;
    public Transform HintButton;
	GameObject Hand;
	GameObject bg;
	/// <summary>
	/// Step counter: 0 until Init, then 1 to 4 as screens advance; values above 4 match no branch
	/// in DisplayScreen and show nothing.
	/// </summary>
	int screenCount = 0;
	/// <summary>
	/// Cached once in Init; every per-device position below branches on it, and an aspect matching
	/// none of the branches leaves objects at their current positions.
	/// </summary>
	EAspectRatio aspect;
	/// <summary>
	/// Mask1 and Mask2 must be children of this object, and the background is found by path under
	/// this object's parent; if any lookup returns null, the .gameObject or GetComponent call that
	/// follows throws.
	/// </summary>
	public void Init (Transform trayItem,Transform hiddenItem, Transform hintButton)
	{
		aspect = Utility.sharedInstance.FindTheAspectRatio();
		Overlay = Instantiate(Resources.Load("Prefabs/Tutorial/Overlay")) as GameObject;
		TrayItem = trayItem;
		HiddenItem = hiddenItem;
		HintButton = hintButton;
		// Reset to 0 so that the OnClickNext call at the end of Init brings it to 1 and shows the
		// first screen.
		screenCount = 0;

		Mask1 = transform.FindChild("Mask1").gameObject;
		Mask2 = transform.FindChild("Mask2").gameObject;
		Hand = Overlay.transform.FindChild("Hand").gameObject;
		displayText = Overlay.transform.FindChild("PopUpPanel/PopUp/Text").GetComponent<Text>();

		bg = transform.parent.FindChild("Level1/BgScroll/Bg").gameObject;
		OnClickNext ();
	}

	/// <summary>
	/// Also bound to this object's Button; after step 4 disables that Button, taps no longer reach
	/// it until the teardown.
	/// </summary>
	public void OnClickNext()
	{
		screenCount++;
		DisplayScreen();
	}

	void  DisplayScreen()
	{
		if(screenCount == 1)
		{
			displayText.text = Localization.instance.GetLocalizedText("Ready to play?");
			HandleMasks(false, false, false);
		}
		else if(screenCount == 2)
		{
			// Added when step 2 is reached; step 4 destroys it before the slider part begins.
			gameObject.AddComponent<IgnoreRaycast>();
			displayText.text = Localization.instance.GetLocalizedText("Find the hidden objects.");
			HandleMasks(true, true, true);
			// Positions are fixed anchored coordinates per aspect; Mask1, Mask2 and the hand each
			// get their own spot.
			if(aspect == EAspectRatio.IPAD) {
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-425f, -620f, 0f);
				Mask2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-540f, -90f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-540f, -160f, 0f);
			}
			else if(aspect == EAspectRatio.IPAD_2)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-425f, -515f, 0f);
				Mask2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-540f, -75f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-540f, -160f, 0f);
			}
			else if(aspect == EAspectRatio.IPHONE4)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-425f, -570f, 0f);
				Mask2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-540f, -75f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-540f, -160f, 0f);
			}else if(aspect == EAspectRatio.ANDROID)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-535f, -81f, 0f);
				Mask2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-535f, -81f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-535f, -180f, 0f);
			}
			else if(aspect == EAspectRatio.ANDROID2)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-535f, -170f, 0f);
				Mask2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-535f, -170f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-535f, -250f, 0f);
			}
		}
		else if(screenCount == 3)
		{
			displayText.text = Localization.instance.GetLocalizedText("Tap on the hint button if you need help!");
			// Only Mask1 and the hand are shown. On the three iOS aspects they share one position,
			// while ANDROID drops the hand 30 units below the mask.
			HandleMasks(true, false, true);

			if(aspect == EAspectRatio.IPAD)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-896f, -640f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-896f, -640f, 0f);
			}
			else if(aspect == EAspectRatio.IPAD_2)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1054f, -538f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1054f, -538f, 0f);
			}
			else if(aspect == EAspectRatio.IPHONE4)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-957f, -595f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-957f, -595f, 0f);
			}
			else if(aspect == EAspectRatio.ANDROID)
			{
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-990f, -570f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-990f, -600f, 0f);
			}
			else if(aspect == EAspectRatio.ANDROID2)
			{
				// Mask2 is moved here even though HandleMasks has just hidden it.
				Mask1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1230f, -450f, 0f);
				Mask2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1230f, -450f, 0f);
				Hand.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-1250f, -450f, 0f);
			}

		}
		else if(screenCount == 4)
		{
			HandleMasks(false, false, false);

			// Slider tutorial
			Destroy (transform.GetComponent<IgnoreRaycast>());
			transform.GetComponent<Button>().enabled = false;
			// The hand restarts from the origin with its Animator off, so only the coroutines
			// below move it.
			Hand.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            Hand.GetComponent<Animator>().enabled = false;
            Hand.SetActive(true);
            Overlay.transform.FindChild("PopUpPanel").gameObject.SetActive(false);
            // Move Bg and hand up
			StartCoroutine(MoveObjectUp(new Vector3(0, 400, 0), Hand));
			StartCoroutine(MoveObjectUp(new Vector3(bg.GetComponent<RectTransform>().anchoredPosition3D.x, 145, 0), bg));
		}

	}

	/// <summary>
	/// Returns the current step as described for screenCount: 0 before Init, then the number of
	/// screens advanced.
	/// </summary>
	public int GetTutorialStepCount()
	{
		return screenCount;
	}

    /// <summary>
    /// Each screen passes its own triple, so one call sets all three visibilities at once.
    /// </summary>
    void HandleMasks(bool isM1Active, bool isM2Active, bool isHandActive) {
        Mask1.SetActive(isM1Active);
        Mask2.SetActive(isM2Active);
        Hand.SetActive(isHandActive);
    }

    /// <summary>
    /// Eases obj toward targetPos. After a 0.3 s pause, each frame lerps from the current position
    /// with t = elapsed / 1.5 s, so each frame covers a growing share of the remaining gap; at t =
    /// 0.5 it jumps halfway. Vector3.Lerp clamps t to 1, so the last frame lands exactly on the
    /// target.
    /// </summary>
    IEnumerator MoveObjectUp(Vector3 targetPos, GameObject obj) {
        yield return new WaitForSeconds(0.3f);
        float time = 0, totalTime = 1.5f;
        while (time < totalTime)
        {
            time += Time.deltaTime;
            Vector3 currentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
            obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
            yield return true;
        }
		// The background's coroutine stops here, so the next stage is started only once, by the
		// hand's coroutine.
		if (obj != Hand) yield break;
		Hand.SetActive(false);
		// The hand snaps back to the origin between moves, so each pass of the gesture starts from
		// the center.
		Hand.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		Hand.SetActive(true);
        // Only the hand's coroutine chains the next move, for the hand and the background.
        StartCoroutine(MoveObjectDown(new Vector3(0, -400, 0), Hand));
		StartCoroutine(MoveObjectDown(new Vector3(bg.GetComponent<RectTransform>().anchoredPosition3D.x, -145, 0), bg));
    }

    /// <summary>
    /// Uses the same easing as MoveObjectUp, toward y -400 for the hand and y -145 for the
    /// background.
    /// </summary>
    IEnumerator MoveObjectDown(Vector3 targetPos, GameObject obj) {
        yield return new WaitForSeconds(0.3f);
        float time = 0, totalTime = 1.5f;
        while (time < totalTime)
        {
            time += Time.deltaTime;
            Vector3 currentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
            obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
            yield return true;
        }
		if (obj != Hand) yield break;
		Hand.SetActive(false);
		Hand.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		Hand.SetActive(true);
		// Right-move distances differ per aspect; ANDROID2 skips the sideways moves and ends the
		// tutorial here.
		if(aspect == EAspectRatio.IPAD)
		{
			StartCoroutine(MoveObjectRight(new Vector3(400, 0, 0), Hand));
			StartCoroutine(MoveObjectRight(new Vector3(270, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.IPAD_2)
		{
			StartCoroutine(MoveObjectRight(new Vector3(300, 0, 0), Hand));
			StartCoroutine(MoveObjectRight(new Vector3(115, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.IPHONE4)
		{
			StartCoroutine(MoveObjectRight(new Vector3(400, 0, 0), Hand));
			StartCoroutine(MoveObjectRight(new Vector3(200, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.ANDROID)
		{
			StartCoroutine(MoveObjectRight(new Vector3(400, 0, 0), Hand));
			StartCoroutine(MoveObjectRight(new Vector3(115, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.ANDROID2)
		{
			// Matches the end of MoveObjectLeft: the Button is re-enabled, completion is stored as
			// 1 under the tutorial key, then the overlay and this object are destroyed.
			Hand.SetActive(false);
			transform.GetComponent<Button>().enabled = true;
			PlayerPrefs.SetInt (Const.PP_HOG_TUTORIAL_KEY, 1);
			Destroy(Overlay);
			Destroy(gameObject);
		}
    }

	/// <summary>
	/// Moves right, then for the four listed aspects starts the mirrored left move with negated
	/// distances; on IPAD, for example, the hand goes to x 400 and the background to x 270, then to
	/// -400 and -270.
	/// </summary>
	IEnumerator MoveObjectRight(Vector3 targetPos, GameObject obj)
	{
		yield return new WaitForSeconds(0.3f);
		float time = 0, totalTime = 1.5f;
		while (time < totalTime)
		{
			time += Time.deltaTime;
			Vector3 currentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
			obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
			yield return true;
		}
		if (obj != Hand) yield break;
		Hand.SetActive(false);
		Hand.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		Hand.SetActive(true);
		if(aspect == EAspectRatio.IPAD)
		{
			StartCoroutine(MoveObjectLeft(new Vector3(-400, 0, 0), Hand));
			StartCoroutine(MoveObjectLeft(new Vector3(-270, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.IPAD_2)
		{
			StartCoroutine(MoveObjectLeft(new Vector3(-300, 0, 0), Hand));
			StartCoroutine(MoveObjectLeft(new Vector3(-115, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.IPHONE4)
		{
			StartCoroutine(MoveObjectLeft(new Vector3(-400, 0, 0), Hand));
			StartCoroutine(MoveObjectLeft(new Vector3(-200, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
		else if(aspect == EAspectRatio.ANDROID)
		{
			StartCoroutine(MoveObjectLeft(new Vector3(-400, 0, 0), Hand));
			StartCoroutine(MoveObjectLeft(new Vector3(-115, bg.GetComponent<RectTransform>().anchoredPosition3D.y, 0), bg));
		}
	}

	/// <summary>
	/// Last stage: after the same easing, it ends the tutorial.
	/// </summary>
	IEnumerator MoveObjectLeft(Vector3 targetPos, GameObject obj)
	{
		yield return new WaitForSeconds(0.3f);
		float time = 0, totalTime = 1.5f;
		while (time < totalTime)
		{
			time += Time.deltaTime;
			Vector3 currentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
			obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.Lerp(currentPos, targetPos, time / totalTime);
			yield return true;
		}
        // There is no hand-only check before this teardown, so the background's coroutine also
        // reaches these lines.
        Hand.SetActive(false);
		transform.GetComponent<Button>().enabled = true;
		PlayerPrefs.SetInt (Const.PP_HOG_TUTORIAL_KEY, 1);
		Destroy(Overlay);
		Destroy(gameObject);
	}

}
