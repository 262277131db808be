/*
 * Start plays one intro tween chosen by iTweenAnimationType: BOUNCE drops the object from y 8 with
 * a bounce ease, CIRCLE spins it endlessly about z, and other values do nothing.
 */
using UnityEngine;

public class iTweenObjectAnimation:MonoBehaviour
{
	public EANIMATIONTYPE iTweenAnimationType;

	void Start ()
	{
		switch (iTweenAnimationType) {
		case EANIMATIONTYPE.BOUNCE:
			iTween.MoveFrom (gameObject, iTween.Hash ("y", 8 , "easetype", iTween.EaseType.easeOutBounce, "time", 1));
			break;
		case EANIMATIONTYPE.CIRCLE:
			iTween.RotateAdd (gameObject, iTween.Hash ("z", 360, "speed", 40, "loopType", iTween.LoopType.loop, "easetype", iTween.EaseType.linear, "time", 1f));
			break;
		default:
			break;
		}
	}
}
