/*
 * Schedules and cancels device notifications by calling static methods of the Java AlarmReceiver
 * class through Unity's Android bridge, passing the current Unity activity on each call. Start
 * stores the component in the static instance field, so other scripts that call through
 * LocalNotification.instance only reach it after Start has run.
 */
using UnityEngine;

public class LocalNotification : MonoBehaviour
{
    public static LocalNotification instance;
    public string gameName;
    public string descriptionText;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Passes the ID, title, description and delay in minutes unchanged to the Java setNotification
    /// method; CancelNotifications later takes that same ID.
    /// </summary>
    public void SetNotification(int ID, string title, string description, int delayInMinutes)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject alarmReceiver = new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
        alarmReceiver.CallStatic("setNotification", ID, title, description, delayInMinutes, jo);
    }

    public void SetNotificationWithRepeat()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject alarmReceiver = new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
        // Takes its texts from the inspector fields gameName and descriptionText rather than from
        // parameters, so both must be set in the scene.
        alarmReceiver.CallStatic("setNotificationWithThreeDayRepetition", gameName, descriptionText, jo);
    }

    public void CancelNotifications(int ID)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject alarmReceiver = new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
        alarmReceiver.CallStatic("CancelNotification", ID, jo);
        alarmReceiver.CallStatic("cancelBadge", jo);
    }
}
