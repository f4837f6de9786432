// Stand-in for the Android device, reached through Unity's Java bridge (AndroidJavaClass,
// AndroidJavaObject), and for the Android permissions plug-in. There is no Java VM here: static fields
// answer from the device's own table, calls are printed (getPackageName answers the app's identifier),
// and the permission dialog waits for the host.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static int apiLevel = 28;
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            object value = (className + "." + fieldName) switch
            {
                "android.os.Build$VERSION.SDK_INT" => AndroidDevice.apiLevel,
                "com.unity3d.player.UnityPlayer.currentActivity" => new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"),
                "android.content.Intent.ACTION_SEND" => "android.intent.action.SEND",
                "android.content.Intent.EXTRA_SUBJECT" => "android.intent.extra.SUBJECT",
                "android.content.Intent.EXTRA_TEXT" => "android.intent.extra.TEXT",
                _ => null
            };
            return value == null ? default : (T)value;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
            if (methodName == "getPackageName") return (T)(object)Application.identifier;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default;
        }

        public void CallStatic(string methodName, params object[] args) => Call<object>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        static string Show(object arg) => arg switch { null => "null", string s => "\"" + s + "\"", AndroidJavaObject o => o.className, _ => arg.ToString() };

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

public class AndroidPermissionCallback
{
    internal readonly Action<string> granted, denied;

    public AndroidPermissionCallback(Action<string> onGrantedCallback, Action<string> onDeniedCallback)
    {
        granted = onGrantedCallback;
        denied = onDeniedCallback;
    }
}

public static class AndroidPermissionsManager
{
    static string[] asked;
    static AndroidPermissionCallback dialog;

    // The system dialog: it stays open until the host answers.
    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        Console.WriteLine("[android] permission dialog asks for " + string.Join(", ", permissionNames) + ": allow or deny?");
        asked = permissionNames;
        dialog = callback;
    }

    // For the host: answers the open dialog; false when none is open.
    public static bool Answer(bool allow)
    {
        AndroidPermissionCallback callback = dialog;
        dialog = null;
        if (callback == null) return false;
        foreach (string permission in asked) (allow ? callback.granted : callback.denied)(permission);
        return true;
    }

    internal static void Reset() => dialog = null;
}
