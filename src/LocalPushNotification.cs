using UnityEngine;

/// <summary>
/// Start is empty, so this component does nothing when added.
/// </summary>
public class LocalPushNotification : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	}
}
