/*
 * Makes a tappable prop play its Animator or particle system, with the button disabled during
 * playback, and shows an acorn effect one second after each tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class TapAnimation : MonoBehaviour
{
	public Animator thisAnimator;
	public Button thisbutton;
	public ParticleSystem thisParticleSystem;
	public bool isSpine;
	public int parentLayer = 1;
	public int acorns = 3;

	void Start ()
	{
		if (thisbutton == null) {
			thisbutton = GetComponent<Button> ();
			thisbutton.enabled = true;
		}

		if (thisAnimator != null) {
			// Animators that are not Spine stay disabled until tapped; Spine ones stay enabled and
			// wait for the "play" trigger.
			thisAnimator.enabled = isSpine;
		} else if (thisParticleSystem != null) {
			thisParticleSystem.Stop ();
		}

		thisbutton.onClick.AddListener (() => {
			EnableAnimation ();
		});
	}

	public void EnableAnimation ()
	{
		thisbutton.enabled = false;
		if (thisAnimator != null) {
			thisAnimator.enabled = true;
			if (isSpine) {
				thisAnimator.SetTrigger ("play");
			}
		} else if (thisParticleSystem != null) {
			thisParticleSystem.Play ();
			// Particle props re-enable their button after the system's duration; animator props do
			// so only when DisableAnimation is called.
			Invoke ("DisableAnimation", thisParticleSystem.main.duration);
		}
		Invoke ("PlayAcornAnimation", 1f);
	}

	void PlayAcornAnimation(){
		// The effect's x position comes from the parent, a sibling named Ref_spine, or this
		// object, depending on substrings of the object's name.
		if (name.Contains ("Goose waddles 1")) {
			GameEconomyManager.ShowAcornEffect (acorns, acorns, parentLayer, transform.parent.localPosition.x);
		} else if (name.Contains ("spine")) {
			GameEconomyManager.ShowAcornEffect (acorns, acorns, parentLayer, transform.parent.FindChild ("Ref_spine").localPosition.x);
		} else {
			GameEconomyManager.ShowAcornEffect (acorns, acorns, parentLayer, transform.localPosition.x);
		}
	}

	public void DisableAnimation ()
	{
		thisbutton.enabled = true;
		if (thisAnimator != null) {
			thisAnimator.enabled = isSpine;

		} else if (thisParticleSystem != null) {
			thisParticleSystem.Stop ();
		}
	}
}
