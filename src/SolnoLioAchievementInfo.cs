/*
 * Holds the reported state of one achievement: its identifier, visibility, completion, last report
 * time and percentage.
 */
using System;

/// <summary>
/// Achievement info.
/// </summary>
public class SolnoLioAchievementInfo
{
	public string identifier;
	public bool isHidden, completed;
	public DateTime lastReportedDate;
	public float percentComplete;
	
	public SolnoLioAchievementInfo(string id, bool isHidden, bool completed, DateTime lastDate, float perc)
	{
		identifier = id;
		this.isHidden = isHidden;
		this.completed = completed;
		lastReportedDate = lastDate;
		percentComplete = perc;
	}
	
	/// <summary>
	/// Starts a not-yet-reported achievement: visible, incomplete, 0 percent, with
	/// DateTime.MinValue as its report date.
	/// </summary>
	public SolnoLioAchievementInfo(string id)
	{
		identifier = id;
		isHidden = false;
		completed = false;
		lastReportedDate = DateTime.MinValue;
		percentComplete = 0;
	}
}
