// Stands in for the maker's rewarded-video ads (TorriRo video slots over Unity Ads): an ad is ready once cached and, when shown, counts as watched.
using System;

namespace TorriRo
{
	public class VideoInterstitialManager
	{
		private static VideoInterstitialManager m_Instance;

		public static VideoInterstitialManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new VideoInterstitialManager();
				}
				return m_Instance;
			}
		}

		public T CreateVideoSlot<T>(string name, string[] keys, bool autoCache) where T : VideoInterstitialSlot, new()
		{
			T slot = new T();
			slot.Init(name, keys, autoCache);
			return slot;
		}
	}

	public abstract class VideoInterstitialSlot
	{
		public string Name;
		public string[] Keys;

		public event Action OnGivenReward;
		public event Action OnLoaded;
		public event Action OnFailedToLoad;

		private bool m_AutoCache;
		private bool m_AutoShow;

		public bool IsReady
		{
			get { return NativeIsReady(); }
		}

		internal void Init(string name, string[] keys, bool autoCache)
		{
			Name = name;
			Keys = keys;
			m_AutoCache = autoCache;
			NativeInitialize();
			if (m_AutoCache)
			{
				NativeCache();
			}
		}

		// Shows the ad now, or as soon as it has loaded.
		public void Show()
		{
			if (NativeIsReady())
			{
				m_AutoShow = false;
				NativeShow();
			}
			else
			{
				m_AutoShow = true;
				NativeCache();
			}
		}

		public void CancelAutoShow()
		{
			m_AutoShow = false;
		}

		protected void Loaded()
		{
			if (OnLoaded != null)
			{
				OnLoaded();
			}
			if (m_AutoShow)
			{
				Show();
			}
		}

		protected void GivenReward()
		{
			if (OnGivenReward != null)
			{
				OnGivenReward();
			}
			if (m_AutoCache)
			{
				NativeCache();
			}
		}

		protected abstract void NativeInitialize();
		protected abstract void NativeShow();
		protected abstract void NativeCache();
		protected abstract bool NativeIsReady();
	}

	public class UnityAdsVideoSlot : VideoInterstitialSlot
	{
		private bool m_Cached;

		protected override void NativeInitialize()
		{
		}

		/// <summary>
		/// The slot is ready at once, because Loaded is raised before this returns. Unity Ads
		/// instead loads over the network and reports back later.
		/// </summary>
		protected override void NativeCache()
		{
			if (!m_Cached)
			{
				m_Cached = true;
				Loaded();
			}
		}

		protected override bool NativeIsReady()
		{
			return m_Cached;
		}

		/// <summary>
		/// The reward is given at once, while Unity Ads gives it only after the video plays
		/// through.
		/// </summary>
		protected override void NativeShow()
		{
			m_Cached = false;
			GivenReward();
		}
	}
}
