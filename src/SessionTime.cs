/*
 * Serializable timing record for one feature, holding the last interval, total seconds, session
 * count and start time. AverageTime truncates the total before integer division, so 10.9 s over 3
 * sessions gives 3.
 */
using System;

[Serializable]
public class SessionTime
{
    public string FeatureName;
    public double Time;
    public double TotalTime;
    public int TotalSessions;
    public DateTime StartTime;

    public long AverageTime
    {
        get
        {
            if (TotalSessions > 0)
            {
                return ((long)TotalTime) / TotalSessions;
            }
            else
            {
                return 0;
            }
        }
    }

    public SessionTime(string featureName, double totalTime, int totalSessions)
    {
        FeatureName = featureName;
        TotalTime = totalTime;
        TotalSessions = totalSessions;
        StartTime = DateTime.Now;
    }
}
