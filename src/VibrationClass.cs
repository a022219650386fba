/*
 * Wraps haptic feedback. The Android paths call the system vibrator service, which is fetched when
 * the class is first used; the other branches use Handheld.Vibrate or the Taptic plugin. isAndroid
 * returns true, so every method takes the Android path.
 */
using UnityEngine;
 
public static class VibrationClass
{
    /// <summary>
    /// Resolved in static initialisers, so first use of the class needs the Android Java bridge.
    /// </summary>
    public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    public static AndroidJavaObject vibrator =
	    currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
 
    public static void Vibrate()
    {
	    if (isAndroid())
	    {
			vibrator.Call("vibrate", 500L);
	    }
	    else
	    {
			Handheld.Vibrate();
	    }
    }
    
    
    public static void VibrateDie()
    {
	    if (isAndroid())
		    vibrator.Call("vibrate", 500L);
	    else
		    TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
    }
    
    public static void Vibrate(long milliseconds)
	{
		if (isAndroid())
		{
			vibrator.Call("vibrate", milliseconds);
		}
		else
		{
			TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
		}
	}
 
	public static void Vibrate(long[] pattern, int repeat)
	{
		if (isAndroid())
			vibrator.Call("vibrate", pattern, repeat);
		else
			Handheld.Vibrate();
	}
 
	public static bool HasVibrator()
	{
		return isAndroid();
	}
 
	public static void Cancel()
	{
		if (isAndroid())
			vibrator.Call("cancel");
	}

	private static bool isAndroid()
	{
		return true;
	}
}
