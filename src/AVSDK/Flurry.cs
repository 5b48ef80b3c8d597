/// <summary>
/// Analytics events, handed on to the native Flurry SDK.
/// </summary>
public class Flurry
{
	public static void TrackEvent(string eventName)
	{
		AVAndroidInterface.Flurry.LogEvent(eventName);
	}

	public static void TrackEvent(string eventName, string valueA, string nameA)
	{
		AVAndroidInterface.Flurry.LogEvent(eventName, valueA, nameA);
	}

	public static void TrackEvent(string eventName, string valueA, string nameA, string valueB, string nameB)
	{
		AVAndroidInterface.Flurry.LogEvent(eventName, valueA, nameA, valueB, nameB);
	}
}
