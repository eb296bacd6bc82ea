// Stand-in for the Android Native plug-in: local notifications, kept in a list instead of being posted.
using System.Collections.Generic;

public class ScheduledNotification
{
    public int Id;
    public string Title;
    public string Message;
    public int Seconds;
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
    public readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
    int lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        var n = new ScheduledNotification { Id = ++lastId, Title = title, Message = message, Seconds = seconds };
        Scheduled.Add(n);
        return n.Id;
    }

    public void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
    }
}
