/*
 * Snaps a horizontal ScrollRect's Content to the nearest multiple of one item's scaled width once
 * scroll velocity falls within plus or minus speedToChangeAt, and records which child then sits at
 * the centre. OnValueChanged starts a coroutine that disables the ScrollRect, lerps Content over
 * timeToChange seconds, re-enables it and updates CenteredChild.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class ScrollCentering : MonoBehaviour
{
	private ScrollRect 			myScroll;
	private Transform 			myContent;
	private float 				itemSize;
	private Vector3 			startPos;
	private Vector3				endPos;

	public int 					speedToChangeAt;
	public float 				timeToChange;

	[HideInInspector]
	public int 					CenteredChild;


	void Start()
	{
		myScroll 	= GetComponent<ScrollRect>();
		myContent 	= transform.FindChild("Content");
		itemSize 	= myContent.GetChild(0).GetComponent<RectTransform>().sizeDelta.x * myContent.GetChild(0).localScale.x;
	}

	void SetProperContentPosition()
	{
		startPos 		= myContent.localPosition;

		// With itemSize 200 and Content at x -530, -2.65 rounds to -3, so the target is -600.
		int roundVal 	= Mathf.RoundToInt(startPos.x / itemSize);

		endPos 			= new Vector3(itemSize * roundVal, 0, 0);
		
		StartCoroutine(MoveContent());
	}

	public void OnValueChanged(Vector2 scrollPos)
	{
		if((myScroll.velocity.x < speedToChangeAt) && (myScroll.velocity.x > (-1 * speedToChangeAt)))
		{
			SetProperContentPosition();
		}
	}

	IEnumerator MoveContent()
	{
		myScroll.enabled = false;
		
		float time = 0;
		float totalTime = timeToChange;
		while(time < totalTime)
		{
			time += Time.deltaTime;
			myContent.localPosition = Vector3.Lerp(startPos, endPos, time / totalTime);
			
			yield return null;
		}

		myScroll.enabled = true;

		GetCenteredChild();
	}

	void GetCenteredChild()
	{
		for(int i=0; i < myContent.childCount; i++)
		{
			if(myContent.GetChild(i).localPosition.x == (-1 * myContent.localPosition.x))
			{
				CenteredChild = i;
				break;
			}
		}
	}
}
