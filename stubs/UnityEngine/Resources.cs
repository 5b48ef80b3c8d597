// Stands in for Unity's Resources, TextAsset, AsyncOperation and WWW (fetched with HttpClient; with no network it ends in an error).
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Resources
	{
		// A data file under a Resources folder beside the program, else what the host registered, else a blank placeholder.
		public static Object Load(string path) { return Player.LoadResource(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return Player.LoadResource(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return Player.LoadResource(path, typeof(T)) as T; }

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			Object[] all = Player.FindAll(typeof(T));
			T[] found = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
				found[i] = (T)all[i];
			return found;
		}

		// Nothing is held beyond what the loaded objects keep.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
			return op;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		string m_Text = "";

		public TextAsset() { }
		internal TextAsset(string name, string text)
		{
			m_Name = name;
			m_Text = text;
		}

		public string text { get { return m_Text; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> m_Request;

		public WWW(string url)
		{
			this.url = url;
			try { m_Request = s_Client.GetStringAsync(url); }
			catch (Exception e) { m_Request = Task.FromException<string>(e); }
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Request.IsCompleted; } }
		public string text { get { return m_Request.Status == TaskStatus.RanToCompletion ? m_Request.Result : ""; } }

		public string error
		{
			get
			{
				if (!m_Request.IsCompleted || m_Request.Status == TaskStatus.RanToCompletion)
					return null;
				return m_Request.IsCanceled ? "Request timeout" : m_Request.Exception.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public void Dispose() { }
	}
}
