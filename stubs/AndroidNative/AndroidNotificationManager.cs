// Stand-in for the Android Native plug-in's local notifications: scheduling and cancelling are recorded and nothing is shown.
using System.Collections.Generic;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	/// <summary>Each call, as "Method(arguments)", in order.</summary>
	public List<string> recorded = new List<string>();

	public void ScheduleLocalNotification(AndroidNotificationBuilder builder)
	{
		recorded.Add("ScheduleLocalNotification(" + builder.Id + ", " + builder.Title + ", " + builder.Message + ", " + builder.Time + ")");
	}

	public void CancelLocalNotification(int id, bool clearFromTray)
	{
		recorded.Add("CancelLocalNotification(" + id + ", " + clearFromTray + ")");
	}
}

public class AndroidNotificationBuilder
{
	public readonly int Id;
	public readonly string Title;
	public readonly string Message;
	public readonly int Time;

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		Id = id;
		Title = title;
		Message = message;
		Time = time;
	}
}
