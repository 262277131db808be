using UnityEngine;

/// <summary>
/// The character bios panel of the hub (Panel_Bios), opened by its hotspot (SceneHotspot.cs).
/// </summary>
public class CharacterItems : MonoBehaviour
{
	/// <summary>Closes the panel and swaps the bios music back for the hub's, as opening it swapped them.</summary>
	public void OnClickClose ()
	{
		SoundManager.Instance.PlayClip ("Sounds/Tap");
		Analytics.Instance.AddEnterEvent ("s_" + ESCENES.HUB.ToString ().ToLower ());
		Analytics.Instance.AddExitEvent ("bios", ESCENES.HUB.ToString ().ToLower (), "s_bios");
		HUDManager.isBiosOpen = false;
		gameObject.SetActive (false);
		if (GameObject.Find ("Audio: bios_music") != null) {
			Destroy (GameObject.Find ("Audio: bios_music"));
		}
		SoundManager.Instance.PlayMusic ("Sounds/HubMusic", 1, true);
	}
}
