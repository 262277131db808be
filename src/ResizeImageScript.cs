/*
 * Scales a target UI image in fixed steps while a plus or minus control is held, and places a zoom
 * panel on a circle around the image when the scene starts. PlusClicked or MinusClicked sets a
 * flag and plays a tap sound. FixedUpdate then applies one step per physics tick until
 * DisableThePlusMinusClick clears both flags. ResizePannelClicked records the pointer's world
 * position in PreviousPosition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ResizeImageScript : MonoBehaviour {

	public Image arrowImage;
	public Image TargetImage;
	public RectTransform ZoomPannel;
	public float radius;
  protected Vector2 PannelStartPos;
	public float minScale = 0.5f;
	public float maxScale = 1.5f;
	protected Vector2 targetImgCenter;
	protected Vector2 PreviousPosition;
  protected Vector2 refAnglePosition;
	private Vector3 offset;

	private bool plusClicked, minusClicked;
	void Start () {
		targetImgCenter = TargetImage.rectTransform.position;
    refAnglePosition = new Vector2(targetImgCenter.x, targetImgCenter.y);
    Vector2 PannelStartPos = ZoomPannel.transform.localPosition;
		// The image centre is converted into the panel parent's local space so that both points
		// are in the same space before their distance becomes the circle radius.
		radius = Vector2.Distance (PannelStartPos, ZoomPannel.parent.InverseTransformPoint (targetImgCenter));
    // An angle of 315 degrees puts the panel at the lower right of the circle: a radius of 100
    // gives about (70.7, -70.7) as the anchored position.
    float posx = radius * Mathf.Cos (315 * Mathf.Deg2Rad);
    float posy = radius * Mathf.Sin (315 * Mathf.Deg2Rad);
    ZoomPannel.anchoredPosition = new Vector2(posx, posy);
	}


	public void ResizePannelClicked()
	{
		Vector3 newPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));
		var xPos = newPos.x;
		var yPos = newPos.y;
		PreviousPosition = new Vector2 (xPos, yPos);

	}

	public void ResizePannelPointerUp()
    {
      Arrowtimer = 0;
    }

	float Arrowtimer = 1;
	void FixedUpdate()
	{
		// Plus is checked first, so if both flags are set only scaling up happens.
		if (plusClicked) {
			ScaleUPtheImage ();
		} else if (minusClicked) {
			ScaleDOWNtheImage ();
		}
	}

  public void PlusClicked()
  {
    SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
    plusClicked = true;

  }

  public void MinusClicked()
  {
    SoundManager.Instance.PlayClip("Sounds/Tap",1.0f,false);
    minusClicked = true;
  }

  public void DisableThePlusMinusClick()
  {
    // Clearing both flags stops the per-tick scaling done in FixedUpdate.
    plusClicked = false;
    minusClicked = false;
  }
  
	public void ScaleUPtheImage()
  {
    Vector3 currentScale = TargetImage.rectTransform.localScale;

		// Each axis grows by 0.05 and is clamped: 1.48 becomes 1.53, which is clamped to maxScale
		// 1.5. The z scale is written as 0.
		var ScaleXvalue = Mathf.Clamp (currentScale.x + 0.05f, minScale, maxScale);
		var ScaleYvalue = Mathf.Clamp (currentScale.y + 0.05f, minScale, maxScale);
		TargetImage.rectTransform.localScale = new Vector3 (ScaleXvalue, ScaleYvalue, 0);
	}

	public void ScaleDOWNtheImage()
  {
    Vector3 currentScale = TargetImage.rectTransform.localScale;

		var ScaleXvalue = Mathf.Clamp (currentScale.x - 0.05f, minScale, maxScale);
		var ScaleYvalue = Mathf.Clamp (currentScale.y - 0.05f, minScale, maxScale);
		TargetImage.rectTransform.localScale = new Vector3 (ScaleXvalue, ScaleYvalue, 0);
	}
}
