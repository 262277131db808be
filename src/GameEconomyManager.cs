/*
 * Keeps the acorn count in a static field that is persisted in PlayerPrefs, shown on two labels,
 * and animated when it changes. AddAcorns and RemoveAcorns change only the static count and start
 * the animation. UpdateAcorns writes the count to PlayerPrefs and to the labels and stops the
 * animation. The static references point at whichever instance ran Awake last.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEconomyManager : MonoBehaviour 
{	
	public static int availableAcorns;

	private Text acornsTextWhite;
	private Text acornsTextPink;
	public static Animator acornsAnimator;
	/// <summary>
	/// Set only when Awake runs in the HUB scene; ShowAcornEffect dereferences it.
	/// </summary>
	private static Transform acornsContent;

	void Awake () 
	{
		acornsTextWhite = transform.FindChild("Text2").GetComponent<Text>();
		acornsTextPink = transform.FindChild("Text1").GetComponent<Text>();
		acornsAnimator = GetComponent<Animator>();
		if(MySceneManager.sharedInstance.GetCurrentLevel() == ESCENES.HUB)
		{
			acornsContent = GameObject.Find("LayerAcorns/Content").transform;
		}

		InitialiseInGameCurrency();
	}

	private void InitialiseInGameCurrency()
	{
		// On first run the start value is seeded. ResetAcorns uses the static animator, so it must
		// come after the animator is assigned in Awake.
		if (!PlayerPrefs.HasKey (Const.PP_ACORNS))
		{
			ResetAcorns();
		}
		else
		{
			availableAcorns = PlayerPrefs.GetInt(Const.PP_ACORNS);
		}

		UpdateAcorns();
	}

	public void UpdateAcorns ()
	{
		acornsAnimator.enabled = false;
		PlayerPrefs.SetInt(Const.PP_ACORNS, availableAcorns);
		acornsTextWhite.text = availableAcorns.ToString();
		acornsTextPink.text = availableAcorns.ToString();
	}

	public static void ResetAcorns ()
	{
		availableAcorns = Const.ACORNS_START_VALUE;
		PlayerPrefs.SetInt(Const.PP_ACORNS, availableAcorns);
		acornsAnimator.enabled = true;
	}

	/// <summary>
	/// Spawns an acorn pile under the child of acornsContent named by layerPart and splits
	/// acornsReward across the pile's children. Each child gets the integer quotient and the last
	/// gets the remainder, so 10 over 3 children gives 3, 3 and 4, and the shares add up to the
	/// reward.
	/// </summary>
	public static void ShowAcornEffect(int acornsReward, int acornsDrop, int layerPart, float xPos)
	{
		GameObject acornsPile = Instantiate(Resources.Load("Prefabs/Effects/AcornsDrop" + acornsDrop), acornsContent.FindChild(layerPart.ToString()), false) as GameObject;
		acornsPile.transform.localPosition = new Vector3(xPos, -390f, 0f);
		SoundManager.Instance.PlayClip("Sounds/Hub/hub_acorns appear 1", 1f);
		for(int i = 0; i < acornsPile.transform.childCount; i++)
		{
			if (i != acornsPile.transform.childCount-1) {
				acornsPile.transform.GetChild(i).GetComponent<AcornTap>().acornsToAdd = acornsReward/acornsPile.transform.childCount;
			} else {
				acornsPile.transform.GetChild(i).GetComponent<AcornTap>().acornsToAdd = acornsReward - (acornsReward/acornsPile.transform.childCount) * (acornsPile.transform.childCount - 1);
			}
		}
	}

	public static void AddAcorns (int acorns)
	{
		availableAcorns += acorns;
		acornsAnimator.enabled = true;
	}

	public static void RemoveAcorns (int acorns)
	{
		availableAcorns -= acorns;
		acornsAnimator.enabled = true;
	}
}
