/*
 * Exposes a static scale factor that always reads as 1.
 */
using UnityEngine;

public class DeviceDisplay : MonoBehaviour{
	
	public static int scaleFactor{
		get{
			return 1;
		}
	}
}
