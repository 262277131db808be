/*
 * Rotates a target image as a handle is dragged around a circle centred on the accessory's
 * position, and eases the handle back to the top of the circle after release. PointerDown stores
 * the starting pointer angle. Each pointerDraging call rotates the image by the angle swept since
 * the previous call and places the handle on the circle at the pointer's angle. pointerUp resets
 * ArrowTimer, and Update then interpolates the handle to 90 degrees over about a third of a
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateImage : MonoBehaviour
{
    public Image TargetImage;
		public RectTransform accesoryPosition;
		float CurrentAngle =0;
		float PreviousAngle =0;
		public RectTransform RotatePannel;
		public Image ArrowImage; 
		Vector2 circleCenter =new Vector2(0,0);
		public RectTransform PivotPoint;
		Vector2 StartPosOfArrow = new Vector2(0,0);


		public float Radius=30.0f;
		float ArrowTimer = 1.0f;
		void Start () {
			circleCenter = accesoryPosition.position;
			StartPosOfArrow = RotatePannel.anchoredPosition;		
		}

		public void pointerUp()
		{
			circleCenter = accesoryPosition.position;
			StartPosOfArrow = RotatePannel.position;
			ArrowTimer = 0.0f;
		}

		public void PointerDown()
		{
			Vector3 newPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));
			var xPos = newPos.x;
			var yPos = newPos.y;
			// Atan2 gives the pointer's angle around circleCenter in radians, in the range -π to
			// π.
			PreviousAngle = Mathf.Atan2(yPos - circleCenter.y, xPos - circleCenter.x);
		}

		public void pointerDraging()
		{
			 Vector3 newPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f));
			var xPos = newPos.x;
			var yPos = newPos.y;

			CurrentAngle = Mathf.Atan2(yPos - circleCenter.y, xPos - circleCenter.x);
			float currentDegress = 57.29578f * CurrentAngle;
			// Storing CurrentAngle right away makes the next drag call measure only its own sweep.
			float dif = CurrentAngle - PreviousAngle;
			PreviousAngle = CurrentAngle;
			// A negative difference is shifted up by 2π, so the image is always rotated by a
			// non-negative amount: -0.1 rad becomes about 6.18 rad.
			if(dif<0)
			{
				dif += Mathf.PI * 2;
			}

			if(currentDegress<0)
			{
				currentDegress = 360+currentDegress;
			}

			// 57.29578 converts radians to degrees.
			float changeInAngle = dif*57.29578f;

			TargetImage.rectTransform.Rotate (new Vector3(0,0,changeInAngle));

			// This angle points from the pointer back to the centre, mapped into 0 to 360 degrees.
			// Adding 90 below turns the handle to match its place on the circle.
			float angle = Mathf.Atan2( circleCenter.y- yPos, circleCenter.x - xPos ) * 57.29578f;
			if(angle<0)
			{
				angle = 360+angle;
			}

			RotatePannel.anchoredPosition = new Vector2 (circleCenter.x + Radius * Mathf.Cos (CurrentAngle), circleCenter.y + Radius * Mathf.Sin (CurrentAngle));
			RotatePannel.transform.eulerAngles=new Vector3(0,0, angle + 90);

			Debug.Log ("Dragging : " + (angle+90));

		}

	    void Update()
	    {
		    // ArrowTimer starts at 1, so nothing animates until pointerUp sets it to 0. The factor
		    // 3 makes it reach 1 after about a third of a second.
		    if (ArrowTimer < 1.0f)
		    {
		    	ArrowTimer += Time.deltaTime*3;
				float currentDegress = CurrentAngle *57.29578f;

				Debug.Log ("currentDegress : " + currentDegress);

				if(currentDegress<0)
				{
					currentDegress = 360+currentDegress;
				}

				// The lerp runs from the handle's angle, normalised to 0 to 360 degrees, towards
				// 90 degrees, and 0.0174533 turns it back to radians. For example, 180 degrees
				// with the timer at 0.5 gives 135 degrees.
				float currentDeg = (Mathf.Lerp (currentDegress,90,ArrowTimer))*0.0174533f;
				RotatePannel.anchoredPosition = new Vector2 (circleCenter.x + Radius * Mathf.Cos (currentDeg), circleCenter.y + Radius * Mathf.Sin (currentDeg));

				float angle = Mathf.Atan2( circleCenter.y	 - RotatePannel.anchoredPosition.y, circleCenter.x - RotatePannel.anchoredPosition.x ) * 57.29578f;
				if(angle<0)
				{
					angle = 360+angle;
				}
				RotatePannel.transform.eulerAngles=new Vector3(0,0, angle + 90);

				// At the end the timer is pinned to 1 and CurrentAngle is recomputed from the
				// handle's world position.
				if(ArrowTimer>=1.0f)
				{
		    		ArrowTimer = 1.0f;
					CurrentAngle = Mathf.Atan2(RotatePannel.position.y - circleCenter.y, RotatePannel.position.x	 - circleCenter.x);
				}
		    }
	    }

}
