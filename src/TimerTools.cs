/*
 * Drives a text label as a "mm : ss" clock. SetTimer loads totalTime and starts Update adding
 * frame time, which shows either elapsed or remaining whole seconds. On reaching the limit it
 * stops, zeroes the clock and calls OnTimeCompleted. Pause and Resume only toggle the running
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct TimerInfo
{
	public bool isCountDown;
	public float totalTime;
	public UnityEngine.Events.UnityAction OnTimeCompleted;
}
public class TimerTools : MonoBehaviour 
{
	public TimerInfo currentInfo;

	private Text timerText;
	private float currentTime;
	private float timeLimit;
	private bool runTimer;



	void Start () 
	{
		currentTime = 0;
		timerText = GetComponent<Text>();
		timerText.text = "00 : 00";
	}
	public void SetTimer()
	{
		timeLimit = currentInfo.totalTime;
		runTimer = true;
	}
	void Update () 
	{
		if(runTimer)
		{
			if(currentTime<timeLimit)
			{
				currentTime += Time.deltaTime;
				if(currentInfo.isCountDown)
				{
					// Both values are truncated before subtracting: a limit of 90 and 12.4 seconds
					// elapsed give 78, shown as "01 : 18".
					int secondsLeft = (int)timeLimit - (int)currentTime;
					FormatTime(secondsLeft);
				}
				else
				{
					FormatTime((int)currentTime);					
				}
			}
			else if(currentTime >= timeLimit)
			{
				runTimer = false;
				TimeComplete();
			}   
		}
	}

	void FormatTime(int time)
	{
		string mins=(time/60).ToString("00");
		string secs = (time%60).ToString("00");
		timerText.text = mins +" : " + secs;
	}

	public void PauseTimer()
	{
		Debug.Log("Time Paused");
		runTimer = false;
	}
	public void ResumeTimer()
	{
		Debug.Log("Time Resumed");
		runTimer = true;
	}
	public void ResetTimer()
	{
		Debug.Log("Timer Reset");
		currentTime = 0;
		timeLimit = currentInfo.totalTime;
		runTimer = true;
	}

	private void TimeComplete()
	{
		Debug.Log("Time Completed");
		// ResetTimer zeroes the clock but also restarts it, so the running flag has to be cleared
		// again afterwards.
		ResetTimer();
		runTimer = false;
		currentInfo.OnTimeCompleted();
	}

	public string GetCurrentTime()
	{		
		return timerText.text;
	}
}
