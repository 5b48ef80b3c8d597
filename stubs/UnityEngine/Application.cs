// Stands in for Unity's Application, Time, Screen, SystemInfo, QualitySettings, RenderSettings and Debug on a portrait Android phone.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		// Ends the player once the frame is over: the host stops there.
		public static void Quit() { Player.HasQuit = true; }

		// There is no screen to capture.
		public static void CaptureScreenshot(string filename, int superSize) { }

		// The scene is loaded at the end of the frame (at once when called between frames).
		public static void LoadLevel(string name) { Player.LoadLevel(name, false); }

		// Loads at the end of the frame; the operation is then done, its progress 1.
		public static AsyncOperation LoadLevelAsync(string levelName) { return Player.LoadLevel(levelName, true); }
	}

	public static class Time
	{
		internal static double s_Time;
		static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

		internal static void Advance(float delta)
		{
			deltaTime = delta * s_TimeScale;
			s_Time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0;
			deltaTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Null Device"; } }
	}

	public static class QualitySettings
	{
		static int s_Level;

		public static void SetQualityLevel(int index) { s_Level = index; }
		public static int GetQualityLevel() { return s_Level; }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	// Unity's log: everything goes to standard error.
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		// Pauses the editor; there is none.
		public static void Break() { }
	}
}
