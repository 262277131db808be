/*
 * Divides a Scrollbar's 0 to 1 range into screenSize evenly spaced stops. ScreenSnap moves the
 * value to any stop within one snapValue-th of a step and remembers it for
 * GetCurrentNormalisedPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollbarSnap : MonoBehaviour 
{
	public int 					screenSize;
	public Scrollbar 			mainScrollbar;
	
	private float 				screenSteps;
	private float[] 			screenScrollValue;
	private float 				currentSnappedValue;

	//Increase this value to make the snap more rigid
	//Decrease this value to make the snap loose
	private int 				snapValue = 10;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		// With screenSize 5, the step is 0.25, the stops are 0, 0.25, 0.5, 0.75 and 1, and the
		// snap window is plus or minus 0.025.
		screenSteps 		= 1f / (screenSize - 1);
		screenScrollValue 	= new float[screenSize];

		for(int i=0; i < screenScrollValue.Length; i++ )
		{
			screenScrollValue[i] = i * screenSteps;
		}
	}

	public void ScreenSnap()
	{
		for(int i = 0; i < screenScrollValue.Length; i++)
		{
			if((mainScrollbar.value <= (screenScrollValue[i] + (screenSteps / snapValue))) && 
			   (mainScrollbar.value >= (screenScrollValue[i] - (screenSteps / snapValue))))
			{
				mainScrollbar.value 	= screenScrollValue[i];
				currentSnappedValue 	= screenScrollValue[i];
			}
		}
	}

	public void SnapTheItems(Vector2 val)
	{
		ScreenSnap();
	}

	public float GetCurrentNormalisedPosition()
	{
		return currentSnappedValue;
	}
}
