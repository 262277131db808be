/// <summary>
/// One step of the daily garden as saved in DailyActivities/DailyActivities.JSON: the calendar day
/// it belongs to, the acorns it rewards and whether it is done.
/// </summary>
[System.Serializable]
public class DailyActivity
{
	public int activityDay;
	public int activityRewards;
	public bool activityCompleted;
}
