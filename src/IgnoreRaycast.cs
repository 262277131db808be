using UnityEngine;

/*
 * This class is responsible for ignoring the Raycast on the
 * game object it is attached to
*/
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
	/// <summary>
	/// Always false, so this graphic never receives pointer events and touches pass through to
	/// whatever lies beneath.
	/// </summary>
	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera)
	{
		return false;
	}
}
