using UnityEngine;
using UnityEngine.UI;

public class VersionIndicator : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		// Application.version is the bundle version from the player settings, giving for example
		// "v 1.2".
		this.GetComponent<Text>().text = "v " + Application.version ;
	}


}
