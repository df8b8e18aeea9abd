using System;
using Shared;

/// <summary>
/// A task to find or kill a number of targets, or to recover the lost inventory, before its
/// expiration time (server time).
/// </summary>
public class TaskData : BaseTaskData
{
	public TaskTypes Type;
	public int TargetID;
	public int TargetObjectsCount;
	public int CurrentAmount;
	public DateTime ExpirationTime;
	public bool IsReported;

	public bool IsExpired
	{
		get { return ServerTime.S.DateTime >= ExpirationTime; }
	}
}
