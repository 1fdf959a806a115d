/*
 * Shows a native Android toast with the given text, reading the app context from Unity's current
 * activity; the message is always written to the Unity log first.
 */
using UnityEngine;

public class AndroidToast
{
    public enum eToastType
    {
        eShort,
        eLong
    }


    public static void Toast(string str, eToastType type)
    {
        Debug.Log("Toast:" + str);
        // Any exception is caught and dropped, so where the Java calls fail the call only leaves
        // the log line.
        try
        {
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                .GetStatic<AndroidJavaObject>("currentActivity");
            // The enum value is passed as the toast duration, so eShort gives 0 and eLong gives 1.
            toast.CallStatic<AndroidJavaObject>("makeText", currentActivity.Call<AndroidJavaObject>("getApplicationContext"), str,
                (int) type).Call("show");
        }
        catch (System.Exception)
        {
        }
    }
}
