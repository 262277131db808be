/*
 * Runs iTween scale and move tweens on UI objects and reports when they finish through a static
 * callback. The shared instance lives on a GameObject that is created when it is first accessed.
 * That GameObject is passed as oncompletetarget, so iTween calls the completion methods by their
 * string names, and renaming them would break the callback. Every Start method overwrites the
 * single AnimationClickHandler, so a tween that finishes calls whichever callback was set last.
 * Text pops are created and destroyed here, while images are scaled back to one.
 */
using UnityEngine;
using UnityEngine.UI;

public class iTweenAnimation : MonoBehaviour
{
	public delegate void AnimationCompletedCallback();
	public static AnimationCompletedCallback AnimationClickHandler;
	public static AnimationCompletedCallback OnStartHandler;

	static iTweenAnimation instance;
	public static iTweenAnimation sharedInstance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject ();
				instance = obj.AddComponent<iTweenAnimation> ();
			}
			return instance;
		}
	}

	public void StartTextAnimation(GameObject parent, string textString, AnimationCompletedCallback callBack, float speed = 1, float scaleValue = 3)
	{
		AnimationClickHandler = callBack;
		GameObject textObject = new GameObject ();
		// Passing false keeps the local transform, so the text is laid out relative to the parent.
		textObject.transform.SetParent (parent.transform,false);
		textObject.transform.localScale = new Vector3 (scaleValue, scaleValue, scaleValue);
		Text txt = textObject.AddComponent<Text> ();
		txt.text = textString;
		// A 1000 by 500 box with best fit shrinks long strings to fit, and the size is capped at
		// 100.
		txt.GetComponent <RectTransform> ().sizeDelta = new Vector2 (1000, 500);
		// Target is half the start scale: with scaleValue 3 the text goes from 3 to 1.5 and back
		// in ping-pong.
		Vector3 animateScale = textObject.transform.localScale * 0.5f;
		txt.alignment = TextAnchor.MiddleCenter;
		txt.resizeTextForBestFit = true;
		txt.resizeTextMaxSize = 100;
		iTween.ScaleTo (textObject, iTween.Hash ("scale", animateScale, "time", speed, "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear,
			 "oncompletetarget", gameObject, "oncomplete", "onCompleteAnimation", "oncompleteparams", textObject));
	}

	public void StartImageAnimation(GameObject imageObject, AnimationCompletedCallback callBack, float speed = 1, float scaleValue = 3)
	{
		AnimationClickHandler = callBack;

		// Grows the image by 20%; for example, a scale of 1 tweens toward 1.2.
		Vector3 animateScale = (imageObject.transform.localScale) * 1.2f;
		iTween.ScaleTo (imageObject, iTween.Hash ("scale", animateScale, "time", speed , "loopType", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear,
			"oncompletetarget", gameObject, "oncomplete", "onCompleteAnimation", "oncompleteparams", imageObject));
    }

    public void onCompleteAnimation (GameObject obj)
	{
		// Halts the looping tween on this object before the callback runs and the cleanup below.
		iTween.Stop (obj);
		if (AnimationClickHandler!=null) {
			AnimationClickHandler ();
		}
		// A text pop is the only animated object with a Text; an image is kept.
		if (obj.GetComponent<Text> () != null) {
			Destroy (obj);
		}
        else
        {
			// Resets the image to unit scale over 0.2 s, whatever scale it had reached.
			iTween.ScaleTo (obj, iTween.Hash ("scale", Vector3.one, "time", 0.2f, "easeType", iTween.EaseType.linear));
		}
	}

	public void StartMoveToAnimation(GameObject objectToMove, float yCoordinate, float time, AnimationCompletedCallback CallBack)
	{

		AnimationClickHandler = CallBack;		
		// The value is the "y" target, so the object moves vertically.
		iTween.MoveTo (objectToMove, iTween.Hash ("y", yCoordinate, "time", time,
			"oncompletetarget", gameObject, "oncomplete", "onCompleteMoveToAnimation", "oncompleteparams", objectToMove));
	}

	public void onCompleteMoveToAnimation ()
	{
		// The callback is whichever one the most recent Start call set.
		if (AnimationClickHandler != null) {
			AnimationClickHandler ();
		}
	}

	public void OnStartMethodName(GameObject obj)
    {
		Debug.Log ("Start handler");
		// Invokes OnStartHandler only when one has been assigned.
		if (OnStartHandler != null) {
			OnStartHandler ();
		}
	}

}
