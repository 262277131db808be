/*
 * Times named features in seconds. A single persistent instance keeps one SessionTime per feature
 * name, and every static method reaches it through mInstance, so a SessionManager must already
 * have run Awake before any call. StartSession stamps the start time. EndSession measures the
 * elapsed seconds and adds them to the running totals, and EndSessionAndRemove does the same
 * before dropping the entry.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class SessionManager: MonoBehaviour
{
	private static SessionManager mInstance = null;
    const string FileName = "/SessionData.json";

    Dictionary<string, SessionTime> mSessionTimes;

    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject
        // so only one set of timers exists.
        if (mInstance == null)
        {
            DontDestroyOnLoad(gameObject);
            mInstance = this;

            mSessionTimes = new Dictionary<string, SessionTime>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static bool HasSession(string featureName)
    {
        bool hasSession = false;

        if (mInstance.mSessionTimes.ContainsKey(featureName))
        {
            hasSession = true;
        }

        return hasSession;
    }

    public static void StartSession(string featureName)
    {
        if (!mInstance.mSessionTimes.ContainsKey(featureName))
        {
            mInstance.mSessionTimes.Add(featureName, new SessionTime(featureName, 0, 0));
        }
        else
        {
            // A restart resets only Time and StartTime and keeps TotalTime and TotalSessions, so
            // totals accumulate across repeated start/end pairs.
            mInstance.mSessionTimes[featureName].Time = 0;
            mInstance.mSessionTimes[featureName].StartTime = DateTime.Now;
        }
    }

    public static SessionTime EndSession(string featureName)
    {
        if (!mInstance.mSessionTimes.ContainsKey(featureName))
        {
            // Ending a feature that was never started returns a zero-total SessionTime that is not
            // stored.
            return new SessionTime(featureName, 0, 0);
        }

        SessionTime session = mInstance.mSessionTimes[featureName];
        // Example: a session started 30.5 s ago gives Time 30.5, and with TotalTime 10 over 1
        // earlier session the totals become 40.5 and 2.
        TimeSpan span = DateTime.Now.Subtract(session.StartTime);
        session.Time = span.TotalSeconds;
        session.TotalSessions += 1;
        session.TotalTime += session.Time;

        Debug.Log("Session time for feature " + featureName + " : " + session.Time);

        return session;
    }
	public static SessionTime EndSessionAndRemove(string featureName)
	{
		if (!mInstance.mSessionTimes.ContainsKey(featureName))
		{
			return new SessionTime(featureName, 0, 0);
		}

		SessionTime session = mInstance.mSessionTimes[featureName];
		TimeSpan span = DateTime.Now.Subtract(session.StartTime);
		session.Time = span.TotalSeconds;
		session.TotalSessions += 1;
		session.TotalTime += session.Time;

		Debug.Log("Session time for feature " + featureName + " : " + session.Time);
		mInstance.mSessionTimes.Remove (featureName);
		return session;
	}

    /// <summary>
    /// Uses the caller's duration instead of the clock and leaves StartTime unchanged.
    /// </summary>
    public static SessionTime EndSession(string featureName, float sessionTime)
    {
        if (!mInstance.mSessionTimes.ContainsKey(featureName))
        {
            return new SessionTime(featureName, 0, 0);
        }

        SessionTime session = mInstance.mSessionTimes[featureName];
        session.Time = sessionTime;
        session.TotalSessions += 1;
        session.TotalTime += sessionTime;

        Debug.Log("Session time for feature " + featureName + " : " + session.Time);

        return session;
    }

    void ReadSessionData(string fileString)
    {
        mSessionTimes = new Dictionary<string, SessionTime>();
        
    }

    public void SaveSessionData()
    {
     
    }

}
