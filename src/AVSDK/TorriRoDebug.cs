using UnityEngine;
using System.Diagnostics;

namespace TorriRo
{
	/// <summary>
	/// Tagged logging. Trace is compiled only into files that #define DEBUG_TRACE.
	/// </summary>
	public class Debug
	{
		[Conditional("DEBUG_TRACE")]
		public static void Trace(string msg)
		{
			UnityEngine.Debug.Log(msg);
		}

		[Conditional("DEBUG_TRACE")]
		public static void Trace(object context, string msg)
		{
			UnityEngine.Debug.Log("[" + context.GetType().Name + "] " + msg);
		}

		[Conditional("DEBUG_TRACE")]
		public static void Trace(string tag, string msg, params object[] args)
		{
			if (args != null && args.Length > 0)
			{
				msg = string.Format(msg, args);
			}
			UnityEngine.Debug.Log("[" + tag + "] " + msg);
		}

		[Conditional("DEBUG_TRACE")]
		public static void Trace(string tag, string msg, LogType type)
		{
			if (type == LogType.Error)
			{
				UnityEngine.Debug.LogError("[" + tag + "] " + msg);
			}
			else if (type == LogType.Warning)
			{
				UnityEngine.Debug.LogWarning("[" + tag + "] " + msg);
			}
			else
			{
				UnityEngine.Debug.Log("[" + tag + "] " + msg);
			}
		}

		/// <summary>
		/// Unity's own log already goes to the device log (standard error here): nothing more to route.
		/// </summary>
		public static void SetupUnityLogRouting()
		{
		}
	}

	public class Animation
	{
		/// <summary>
		/// Plays the clip if there is an Animation that holds it.
		/// </summary>
		public static void Play(UnityEngine.Animation anim, string clip)
		{
			if (anim == null || string.IsNullOrEmpty(clip) || anim.GetClip(clip) == null)
			{
				return;
			}
			anim.Play(clip);
		}
	}
}
