using UnityEngine.Events;

/// <summary>
/// What a pop-up shows and what its buttons call; Utility.CreatePopUp picks the prefab by type.
/// </summary>
public class PopUpInfo
{
	public PopUpType type;
	public string description;
	public string imagePath;
	public string acornsText;
	public bool isAcornCurrency;
	public bool autoDestroy;
	public float destroyTime;
	public UnityAction yesDelegate;
	public UnityAction noDelegate;
	public UnityAction okDelegate;
	public UnityAction homeDelegate;
	public UnityAction playDelegate;
}
