/*
 * Bridges Unity C# code to Java methods on the game's Android activity and on manager objects that
 * the activity hands out. There are two call paths. CallVoidFunction, CallBoolFunction,
 * CallIntFunction and CallStringFunction resolve each method through raw JNI with an explicit type
 * descriptor on every call. CallMainActivityFunction and CallManagerFunction go through
 * AndroidJavaObject instead, using an activity instance read from a static Java field and a
 * dictionary of managers keyed by getter name. The first GetMainActivity call spawns a hidden
 * component whose LateUpdate runs ClearCache, so those handles are dropped at the end of every
 * frame and looked up again on next use. The nested classes group the Java entry points by
 * feature, and the managed-path wrappers log failures and return default values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AVAndroidInterface : MonoBehaviour
{
    /// <summary>
    /// Component that resets the caches every frame; AndroidInterfaceCacheClearer.Init creates it
    /// lazily and tests this field first, so only one is spawned while it exists.
    /// </summary>
    private static AndroidInterfaceCacheClearer m_CacheClearer;

    /// <summary>
    /// Cached handles for the managed call path; GetMainActivity fills them and ClearCache sets
    /// both back to null.
    /// </summary>
    private static AndroidJavaClass m_AVUnityActivityClass = null;
    private static AndroidJavaObject m_AVUnityActivityInstance = null;
    /// <summary>
    /// Manager objects keyed by the Java getter name that returned them, such as "getVideoManager";
    /// GetManager creates the dictionary on its first call after a clear.
    /// </summary>
    private static Dictionary<string, AndroidJavaObject> m_PluginManagers = null;    
    /// <summary>
    /// Scratch JNI references for the raw call path; every Call*Function overwrites all four before
    /// using them and nothing else reads them, so they carry no state from one call to the next.
    /// </summary>
    private static IntPtr m_CLSActivity = IntPtr.Zero;
    private static IntPtr m_FIDActivity = IntPtr.Zero;
    private static IntPtr m_Activity = IntPtr.Zero;
    private static IntPtr m_ActivityClass = IntPtr.Zero;

    /// <summary>
    /// Slash-separated package path for AndroidJNI.FindClass; it ends in a separator so that
    /// appending activityID yields the full class path.
    /// </summary>
    public static string packageID = "com/torriro/angrygranrunbase/";
    public static string activityID = "AVUnityActivity";
	/// <summary>
	/// The leading dot lets AndroidPackageName + newactivityID form the dotted class name that
	/// AndroidJavaClass expects, naming the same class that the slash form names for JNI.
	/// </summary>
	private static string newactivityID = ".AVUnityActivity";
	private static string AndroidPackageName = "com.torriro.angrygranrunbase";

    /// <summary>
    /// The JNI descriptor "()Z" means no parameters and a boolean result; passing null for args
    /// selects the no-argument branch in CallBoolFunction.
    /// </summary>
    public static bool isOnline()
    {
		return CallBoolFunction("isOnline", "()Z", null);
    }

    public static void RateGame(string name, string package)
    {
		// The descriptor declares two String parameters and a void result, so name and package are
		// passed as Java strings in that order.
		CallVoidFunction("showRateQuestion", "(Ljava/lang/String;Ljava/lang/String;)V", name, package);	
    }

    public static bool IsAndroid4p3() 
    {
		return CallBoolFunction("isAndroidFourPointThree", "()Z", null);
    }

    /// <summary>
    /// Invokes a void Java method through raw JNI: it attaches the thread, reads
    /// UnityPlayer.currentActivity, and looks the method up by name and descriptor on the class at
    /// packageID + activityID. The lookup class and the receiver differ, so the current activity
    /// must be an instance of that class for the method ID to apply. The arguments must match sig
    /// in count, order and type, for example a string then a float for "(Ljava/lang/String;F)V".
    /// There is no exception handling here.
    /// </summary>
    private static void CallVoidFunction(string function, string sig, params object[] args)
    {
        // JNI calls only work from threads attached to the Java VM; attaching a thread that is
        // already attached has no further effect.
        AndroidJNI.AttachCurrentThread();

        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);

        // Because args is params, a call with no extra arguments arrives as an empty array and an
        // explicit null arrives as a null reference; both take the else branch.
        if (args != null && args.Length > 0)
        {
            // CreateJNIArgArray converts each C# value to a jvalue, so a C# float becomes a Java
            // float and a string becomes a Java String reference.
            AndroidJNI.CallVoidMethod(m_Activity, methodID, AndroidJNIHelper.CreateJNIArgArray(args));
        }
        else
        {
            // With no arguments a one-element zeroed jvalue array is passed rather than an empty
            // one; a method whose descriptor lists no parameters reads none of it.
            AndroidJNI.CallVoidMethod(m_Activity, methodID, new jvalue[1]);
        }
    }

    /// <summary>
    /// Uses the same lookup sequence as CallVoidFunction but returns the Java boolean. Here args is
    /// a plain array rather than params, so callers pass null or build an object[] themselves, as
    /// CheckIfAppInstalled does.
    /// </summary>
    private static bool CallBoolFunction(string function, string sig, object[] args)
    {
        AndroidJNI.AttachCurrentThread();

        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);

        if (args != null && args.Length > 0)
        {
            return AndroidJNI.CallBooleanMethod(m_Activity, methodID, AndroidJNIHelper.CreateJNIArgArray(args));
        }
        else
        {
            return AndroidJNI.CallBooleanMethod(m_Activity, methodID, new jvalue[1]);
        }
    }

    /// <summary>
    /// Integer counterpart, used for ad heights with the descriptor "()I"; like the other raw
    /// helpers, it has no exception handling of its own.
    /// </summary>
    private static int CallIntFunction(string function, string sig, object[] args)
    {
        AndroidJNI.AttachCurrentThread();

        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);

        if (args != null && args.Length > 0)
        {
            return AndroidJNI.CallIntMethod(m_Activity, methodID, AndroidJNIHelper.CreateJNIArgArray(args));
        }
        else
        {
            return AndroidJNI.CallIntMethod(m_Activity, methodID, new jvalue[1]);
        }
    }

    /// <summary>
    /// String counterpart; CallStringMethod hands back the Java String result as a C# string.
    /// </summary>
    private static string CallStringFunction(string function, string sig, object[] args)
    {
        AndroidJNI.AttachCurrentThread();

        m_CLSActivity = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        m_FIDActivity = AndroidJNI.GetStaticFieldID(m_CLSActivity, "currentActivity", "Landroid/app/Activity;");
        m_Activity = AndroidJNI.GetStaticObjectField(m_CLSActivity, m_FIDActivity);
        m_ActivityClass = AndroidJNI.FindClass(packageID + activityID);

        IntPtr methodID = AndroidJNI.GetMethodID(m_ActivityClass, function, sig);

        if (args != null && args.Length > 0)
        {
            return AndroidJNI.CallStringMethod(m_Activity, methodID, AndroidJNIHelper.CreateJNIArgArray(args));
        }
        else
        {
            return AndroidJNI.CallStringMethod(m_Activity, methodID, new jvalue[1]);
        }
    }


    /// <summary>
    /// Joins the arguments' ToString results with commas; for example, {"slot", 3} gives "slot,3".
    /// A null array gives an empty string, while a null element would throw when ToString is called
    /// on it.
    /// </summary>
    static string MakePrintableArgs(object[] args)
    {
        if (args != null)
        {
            string s = string.Empty;

            for (int i = 0; i < args.Length; i++)
            {
                s += args[i].ToString();

                if (i < (args.Length - 1))
                {
                    s += ",";
                }
            }

            return s;
        }

        return string.Empty;
    }

	/// <summary>
	/// Returns the activity's static CurrentInstance through AndroidJavaClass, caching both the
	/// class and the instance. It first makes sure the cache-clearing component exists, so the
	/// cache lasts only until that frame's LateUpdate.
	/// </summary>
	public static AndroidJavaObject GetMainActivity()
	{
		AndroidInterfaceCacheClearer.Init();

		// Only the class field is tested. If the class loads but reading CurrentInstance throws,
		// the class stays set, and later calls return the null instance until ClearCache resets
		// both.
		if (m_AVUnityActivityClass == null) 
		{
            try
            {
                _Native_Log("AVAndroidInterface", "CallManagerFunction: Invoking [" + AndroidPackageName + newactivityID + ".CurrentInstance]");
                m_AVUnityActivityClass = new AndroidJavaClass(AndroidPackageName + newactivityID);
                m_AVUnityActivityInstance = m_AVUnityActivityClass.GetStatic<AndroidJavaObject>("CurrentInstance");
            }
            catch (Exception e)
            {
                _Native_Error("AVAndroidInterface", "GetMainActivity: Failed to invoke CurrentInstance " + e.Message);
                // Returning null instead of throwing leaves each caller's own try block to turn
                // the failed lookup into a logged error.
                return null;
            }
		}

		return m_AVUnityActivityInstance;
	}

    /// <summary>
    /// Managed-path void call. AndroidJavaObject.Call works out the Java signature from the runtime
    /// types of args, so a C# bool is sent as a Java boolean and a long as a Java long, and no
    /// descriptor string is needed.
    /// </summary>
    public static void CallMainActivityFunction(string functionName, params object[] args)
	{
        try
        {
            _Native_Log("AVAndroidInterface", "CallManagerFunction: Invoking [GetMainActivity()." + functionName + "]");
            // If GetMainActivity returned null, Call throws a NullReferenceException, which the
            // catch below logs like any Java-side failure.
            GetMainActivity().Call(functionName, args);
        }
        catch (Exception e)
        {
            _Native_Error("AVAndroidInterface", "CallMainActivityFunction: Failed to invoke CallMainActivityFunction [" + functionName + " ]" + e.Message);
        }
	}

    /// <summary>
    /// Generic form that returns a T. On any failure it logs and falls through to default(T), so a
    /// bool query answers false and a string or object query answers null.
    /// </summary>
    public static T CallMainActivityFunction<T>(string functionName, params object[] args)
    {
        try
        {
            return GetMainActivity().Call<T>(functionName, args);

        }
        catch (Exception e)
        {
            _Native_Error("AVAndroidInterface", "CallMainActivityFunction: Failed to invoke CallMainActivityFunction [" + functionName + "] " + e.Message);
        }

        return default(T);
    }

    /// <summary>
    /// Returns the manager object that a main-activity getter hands out, cached per getter name.
    /// For example, the first VideoInterstitials call after a clear finds m_PluginManagers null,
    /// creates the dictionary, calls getVideoManager and stores the result; a second call in the
    /// same frame finds the key and skips the Java call.
    /// </summary>
    private static AndroidJavaObject GetManager(string managerFunctionGetter)
    {
        // ClearCache sets the dictionary to null, so the first call after a clear rebuilds it. A
        // fresh dictionary cannot already hold the key, so that is why the lookup sits in the else
        // branch.
        if (m_PluginManagers == null)
        {
            m_PluginManagers = new Dictionary<string, AndroidJavaObject>();
        }
        else if (m_PluginManagers.ContainsKey(managerFunctionGetter))
        {
            return m_PluginManagers[managerFunctionGetter];
        }
        
        AndroidJavaObject managerHandle = null;

        try
        {
            managerHandle = CallMainActivityFunction<AndroidJavaObject>(managerFunctionGetter);
        }
        catch (Exception e)
        {
            _Native_Error("AVAndroidInterface", "CallManagerFunction: Failed to invoke manager getter [" + managerFunctionGetter + "] " + e.Message);
            return null;
        }

        m_PluginManagers.Add(managerFunctionGetter, managerHandle);
        return managerHandle;
    }

    /// <summary>
    /// Calls function on the manager named by managerFunctionGetter. A null manager makes Call
    /// throw inside the try, so that failure is logged rather than propagated.
    /// </summary>
    private static void CallManagerFunction(string managerFunctionGetter, string function, params object[] args)
    {
        _Native_Log("AVAndroidInterface", "CallManagerFunction: Invoking [" + managerFunctionGetter + "." + function + "]");

        AndroidJavaObject managerHandle = GetManager(managerFunctionGetter);

        try
        {
            managerHandle.Call(function, args);
        }
        catch (Exception e)
        {
            _Native_Error("AVAndroidInterface", "CallManagerFunction: Failed to invoke function [" + managerFunctionGetter + "." + function + "] " + e.Message);
        }
    }

    /// <summary>
    /// Returning counterpart: failures are logged and yield default(T), for example false from
    /// Notifications.IsPushRegistered or null from GameServices.Cloud.LoadKey.
    /// </summary>
    private static T CallManagerFunction<T>(string managerFunctionGetter, string function, params object[] args)
    {
        _Native_Log("AVAndroidInterface", "CallManagerFunction: Invoking [" + managerFunctionGetter + "." + function + "]");

        AndroidJavaObject managerHandle = GetManager(managerFunctionGetter);

        try
        {
            return managerHandle.Call<T>(function, args);
        }
        catch (Exception e)
        {
            _Native_Error("AVAndroidInterface", "CallManagerFunction: Failed to invoke function [" + managerFunctionGetter + "." + function + "] " + e.Message);
        }

        return default(T);
    }

    /// <summary>
    /// Forwards a message to a static Java logging method named func on the activity class; a new
    /// AndroidJavaClass is made for each message and disposed by the using block. If the Java side
    /// cannot be reached, the message goes to the Unity console instead, followed by an error
    /// noting that the forward failed.
    /// </summary>
    private static void _Native_Log(string func, string tag, string msg)
    {
        try
        {
			using (AndroidJavaClass logObj = new AndroidJavaClass(AndroidPackageName + newactivityID))
			{
				logObj.CallStatic(func, tag, msg);
			}
        }
        catch (Exception)
        {
            Debug.Log(tag + ": " + msg);
            Debug.LogError("AVAndroidInterface._Native_Log: Failed to invoke function [DebugLog]");
        }
    }

    /// <summary>
    /// The three wrappers differ only in which Java method they choose: DebugLog, DebugLogWarning
    /// or DebugLogError.
    /// </summary>
    private static void _Native_Log(string tag, string msg)
    {
        _Native_Log("DebugLog", tag, msg);
    }

    private static void _Native_Warning(string tag, string msg)
    {
        _Native_Log("DebugLogWarning", tag, msg);
    }

    private static void _Native_Error(string tag, string msg)
    {
        _Native_Log("DebugLogError", tag, msg);
    }

    /// <summary>
    /// Drops every cached handle, so the next managed-path call looks up the activity and managers
    /// again; the clearer's LateUpdate calls it every frame. The raw JNI helpers keep no cache and
    /// are unaffected.
    /// </summary>
    public static void ClearCache()
    {
        m_AVUnityActivityClass = null;
        m_AVUnityActivityInstance = null;

        // Clearing and then nulling the dictionary makes GetManager take its creation branch on
        // next use.
        if (m_PluginManagers != null)
        {
            m_PluginManagers.Clear();
            m_PluginManagers = null;
        }
    }



    // ********************
    // Twitter API
    // ********************
    public class Twitter
	{
		/// <summary>
		/// These wrappers use the managed path, so each call after a frame's clear resolves the
		/// activity again, and IsLoggedIn reports false when the call fails.
		/// </summary>
		public static void Login()
		{
			AVAndroidInterface.CallMainActivityFunction("twitterLogin");
		}
		public static void PostMessage(string msg)
		{
			AVAndroidInterface.CallMainActivityFunction("twitterPostMessage", msg);
		}
		public static void FollowUser(string user)
		{
			AVAndroidInterface.CallMainActivityFunction("twitterFollowUser", user);
		}
		public static bool IsLoggedIn()
		{
			return AVAndroidInterface.CallMainActivityFunction<bool>("twitterIsLoggedIn");
		}
	}

    // ********************
    // Advertising API
    // ********************	
    public class Advertising
    {
		public static void CreateNativeXSession(string nativeXAppId, string responseGameObjectName, string responseFunctionName)
		{
			// Uses the raw JNI path; the three strings go in the order the descriptor declares.
			// Two of them are a GameObject name and a function name, which are passed along to the
			// Java side.
			AVAndroidInterface.CallVoidFunction("startNativeXSession", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", nativeXAppId, responseGameObjectName, responseFunctionName);
		}

		public static void GetAvailableCurrencies(string sessionId)
		{
			AVAndroidInterface.CallVoidFunction("getAvailableCurrencies", "(Ljava/lang/String;)V", sessionId);
		}
    }


    // ********************
    // App Utility API
    // ********************	
    public class AppUtility
    {
		public static bool CheckIfAppInstalled(string packageName)
		{
			// The argument is wrapped in a new object[] because CallBoolFunction's args parameter
			// is not params.
			return AVAndroidInterface.CallBoolFunction("checkIfAppInstalled", "(Ljava/lang/String;)Z", new object[] { packageName });
		}
    }

    // ********************
    // Google Play API
    // ********************	
    public class GooglePlay
    {
        public static void SignIn()
        {
            // With no extra arguments, an empty params array arrives, which takes the no-argument
            // branch.
            AVAndroidInterface.CallVoidFunction("GooglePlaySignIn", "()V");
        }
        
        public static void SignOut()
        {
            AVAndroidInterface.CallVoidFunction("GooglePlaySignOut", "()V");
        }

        public static void ShowAchievements()
        {
            AVAndroidInterface.CallVoidFunction("GooglePlayShowAchievements", "()V");
        }

        public static void ShowLeaderboards()
        {
            AVAndroidInterface.CallVoidFunction("GooglePlayShowLeaderboards", "()V");
        }

        public static void UnlockAchievement(string achId)
        {
            AVAndroidInterface.CallVoidFunction("GooglePlayUnlockAchievement", "(Ljava/lang/String;)V", achId);
        }

        public static void UpdateLeaderboard(string leaderboardId, float score)
        {
            // The F in the descriptor matches score's C# float type, and the String-then-float
            // order of the parameters matches the order of the arguments.
            AVAndroidInterface.CallVoidFunction("GooglePlayUpdateLeaderboard", "(Ljava/lang/String;F)V", leaderboardId, score);
        }

        public static void ShowLeaderboard(string id)
        {
            AVAndroidInterface.CallVoidFunction("GooglePlayShowLeaderboard", "(Ljava/lang/String;)V", id);
        }

        public static bool IsSignedIn()
        {
            // Queries the activity directly through raw JNI, unlike GameServices.IsSignedIn, which
            // goes through a cached manager.
            return AVAndroidInterface.CallBoolFunction("GooglePlayIsSignedIn", "()Z", null);
        }
    }

    public class BradsInHouseAds
    {
		public static void ShowAd(string adToShow)
		{
			AVAndroidInterface.CallVoidFunction("showBigAdvert", "(Ljava/lang/String;)V", adToShow);
		}
		public static void SetupWithUrl(String URL)
		{
			AVAndroidInterface.CallVoidFunction("SetupDynamicAdsWithUrl", "(Ljava/lang/String;)V", URL);
		}
		/// <summary>
		/// The descriptor (Z)V declares a single boolean parameter, which flag supplies.
		/// </summary>
		public static void SetUsingAmazonAds(bool flag)
		{
			AVAndroidInterface.CallVoidFunction("SetUsingAmazonAds", "(Z)V", flag);
		}
    }

    public class HouseAds
    {
		public static void ShowMoreGamesInMarketPlace()
		{
			AVAndroidInterface.CallVoidFunction("ShowMoreGamesInMarketPlace", "()V");
		}
		
		public static void ShowAppLinkInMarketPlaceWithReferral(string packageName, string referralAppName, string adSlotName)
		{
			// The three strings must stay in the order the descriptor declares them.
			AVAndroidInterface.CallVoidFunction("ShowAppLinkInMarketPlaceWithReferral", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", packageName, referralAppName, adSlotName);
		}
		
		public static void ShowAppLinkInMarketPlace(string packageName)
		{
			AVAndroidInterface.CallVoidFunction("ShowAppLinkInMarketPlace", "(Ljava/lang/String;)V", packageName);
		}
		
		public static void ShowAmazonMoreGames()
		{
			AVAndroidInterface.CallVoidFunction("ShowMoreGamesInMarketPlace", "()V");
		}
		
		public static void ShowAmazonAppLink(string packageName)
		{
			AVAndroidInterface.CallVoidFunction("ShowAmazonAppLink", "(Ljava/lang/String;)V", packageName);
		}
    }


    // ********************
    // AdWhirl API
    // ********************	
    public class AdWhirl
    {
		public static void SetupAmazonAdsWithKey(string key)
		{
			AVAndroidInterface.CallVoidFunction("SetupAmazonAdsWithKey", "(Ljava/lang/String;)V", key);
		}
		public static bool HasAmazonAdsFailed()
		{
			return AVAndroidInterface.CallBoolFunction("HasAmazonAdsFailed", "()Z", null);
		}
		public static void SetKey(string key)
		{
			AVAndroidInterface.CallVoidFunction("SetupAdvertsWithKey", "(Ljava/lang/String;)V", key);
		}
		public static void LoadNewAdvert()
		{
			// An explicit null for the params array reaches CallVoidFunction as a null args
			// reference and takes the no-argument branch.
			AVAndroidInterface.CallVoidFunction("DisplayAdmobAd", "()V", null);
		}
		
		public static void MoveAdvertToScreenTop()
		{
			AVAndroidInterface.CallVoidFunction("MoveAdmobAdToTop", "()V", null);
		}
		
		public static void MoveAdvertToScreenBottom()
		{
			AVAndroidInterface.CallVoidFunction("MoveAdmobAdToBottom", "()V", null);
		}
		
		public static void HideAdvert()
		{
			AVAndroidInterface.CallVoidFunction("HideAdmobAd", "()V", null);
		}
		
		public static int GetAdHeight()
		{
			// Returns whatever int the Java method reports; the raw path supplies no fallback
			// value.
			return AVAndroidInterface.CallIntFunction("GetAdmobAdHeight", "()I", null);
		}
    }


    // ********************
    // Google AdMob API
    // ********************	
    public class GoogleAdMob
    {
		public static void ShowAdvertAtBase(string adKey)
		{
			AVAndroidInterface.CallVoidFunction("GoogleAdMobShowAdvertAtBottom", "(Ljava/lang/String;)V", adKey);
		}
		
		public static int GetAdHeight()
		{
			return AVAndroidInterface.CallIntFunction("GoogleAdMobGetAdHeight", "()I", null);
		}
		
		public static void HideCurrentAdvert()
		{
			AVAndroidInterface.CallVoidFunction("GoogleAdMobHideAdvert", "()V", null);
		}
    }


    // ********************
    // Interstitials API
    // ********************
    public static class Interstitials
    {
		/// <summary>
		/// Members of this nested class call CallVoidFunction unqualified, because nested types can
		/// reach the outer class's private static members.
		/// </summary>
		public static void createInterstitialWithKey(string key, string endKey)
		{
			CallVoidFunction("createInterstitialWithKey", "(Ljava/lang/String;Ljava/lang/String;)V", key, endKey);
		}

		public static bool isInterstitialReady(bool isEndScreen)
		{
			// The descriptor (Z)Z takes one boolean and returns a boolean, so isEndScreen is
			// wrapped in an explicit object[] for the non-params helper.
			return AVAndroidInterface.CallBoolFunction("isInterstitialReady", "(Z)Z", new object[] { isEndScreen });
		}

		public static void loadInterstitialIfNotAlready(bool isEndScreen)
		{
			CallVoidFunction("loadNewInterstitial", "(Z)V", isEndScreen);
		}

		public static void showInterstitial(bool isEndScreen)
		{
			CallVoidFunction("showInterstitial", "(Z)V", isEndScreen);
		}

		public static void CancelAutoShowInterstitial(bool isEndScreen)
		{
			CallVoidFunction("cancelAutoShowInterstitial", "(Z)V", isEndScreen);
		}

		public static void createVideoInterstitialWithKey(string key)
		{
			CallVoidFunction("createVideoInterstitialWithKey", "(Ljava/lang/String;)V", key);
		}

		public static bool isVideoInterstitialReady()
		{
			return AVAndroidInterface.CallBoolFunction("isVideoInterstitialReady", "()Z", null);
		}
		
		public static void loadVideoInterstitialIfNotAlready()
		{
			CallVoidFunction("loadNewVideoInterstitial", "()V", null);
		}

		public static void showVideoInterstitial()
		{
			CallVoidFunction("showVideoInterstitial", "()V", null);
		}

		public static void CancelAutoShowVideoInterstitial()
		{
			CallVoidFunction("cancelAutoShowVideoInterstitial", "()V", null);
		}
    }


    // ********************
    // Video Interstitials API
    // ********************
    public static class VideoInterstitials
    {
        /// <summary>
        /// Serves both as the key in m_PluginManagers and as the name of the Java method that
        /// returns the manager.
        /// </summary>
        const string m_ManagerFunctionGetter = "getVideoManager";

		public static void CreateVideoSlot(string slotName, string[] keys, string adapterType)
		{
            // On the managed path the Java signature comes from the runtime types, so slotName,
            // keys and adapterType must match, in order, the parameters of a Java createVideoSlot
            // method.
            CallManagerFunction(m_ManagerFunctionGetter, "createVideoSlot", slotName, keys, adapterType);
		}

        public static void Show(string slotName)
        {
            CallManagerFunction(m_ManagerFunctionGetter, "show", slotName);
        }

        public static void Cache(string slotName)
        {
            CallManagerFunction(m_ManagerFunctionGetter, "cache", slotName);
        }

        public static bool IsReady(string slotName)
        {
            // Answers false when the manager lookup or the call fails.
            return CallManagerFunction<bool>(m_ManagerFunctionGetter, "isReady", slotName);
        }
    }


    // ********************
    // Flurry API
    // ********************	
    public class Flurry
    {
		public static void LogEvent(string eventName)
		{
			AVAndroidInterface.CallMainActivityFunction("FlurryLogEvent", eventName);
		}
		
		public static void LogEvent(string eventName, string valueA, string nameA)
		{
			// Arguments are forwarded unchanged, in the order value, then name.
			AVAndroidInterface.CallMainActivityFunction("FlurryTrackEventOneParam", eventName, valueA, nameA);
		}
		
		public static void LogEvent(string eventName, string valueA, string nameA, string valueB, string nameB)
		{
			AVAndroidInterface.CallMainActivityFunction("FlurryTrackEventTwoParam", eventName,  valueA, nameA, valueB, nameB);
		}
		
		public static void LogTimedEvent(string eventName)
		{
			AVAndroidInterface.CallMainActivityFunction("FlurryStartTimedEvent", eventName);
		}
		
		public static void EndTimedEvent(string eventName)
		{
			AVAndroidInterface.CallMainActivityFunction("FlurryEndTimedEvent", eventName);
		}
    }


    // ********************
    // Google Analytics API
    // ********************	
    public class GoogleAnalytics
    {
		public static void SendCurrentScreenName(string screenName)
		{
			AVAndroidInterface.CallMainActivityFunction("GoogleAnalyticsSendScreen", screenName);
		}
		
		public static void SendEvent(string category, string action, string label, long value)
		{
			// value travels as a Java long, because the managed path infers the signature from the
			// runtime type.
			AVAndroidInterface.CallMainActivityFunction("GoogleAnalyticsTrackEvent", category, action, label, value);
		}
    }


    // ********************
    // Ad Consent Form API
    // ********************	
    public class AdConsentForm
    {
		public static void SetPersonalisedAdsStatus(bool areAllowed)
		{
			// areAllowed is boxed and sent as a Java boolean argument.
			AVAndroidInterface.CallMainActivityFunction("SetPersonalisedAdsStatus", areAllowed);
		}
    }


    // ********************
    // In App Billing API
    // ********************	
    public class InAppBilling
    {
        /// <summary>
        /// Key and getter shared by every billing call in this class, so they all reuse one cached
        /// manager within a frame.
        /// </summary>
        const string m_ManagerFunctionGetter = "getBillingManager";

        public static void SetEncodedPublicKey(string key)
        {
            CallManagerFunction(m_ManagerFunctionGetter, "setEncodedPublicKey", key);
        }

        public static void AddSkuKey(string SKU, bool isConsumable)
        {
            CallManagerFunction(m_ManagerFunctionGetter, "addSkuKey", SKU, isConsumable);
        }

        public static void RequestPurchase(string SKU)
        {
            CallManagerFunction(m_ManagerFunctionGetter, "requestPurchase", SKU);
        }

        public static void RestorePurchases()
        {
            CallManagerFunction(m_ManagerFunctionGetter, "restorePurchases");
        }

        public static void RequestPurchasePrices()
        {
            CallManagerFunction(m_ManagerFunctionGetter, "requestPurchasePrices");
        }

        public static void AmazonRequestPurchase(string sku)
        {
            // This purchase route skips the billing manager and calls the activity through raw
            // JNI.
            AVAndroidInterface.CallVoidFunction("RequestAmazonInAppPurchase", "(Ljava/lang/String;)V", sku);
        }

        public static void AmazonRequestPurchasePrices()
        {
            AVAndroidInterface.CallVoidFunction("RequestAmazonInAppPurchasePrices", "()V", null);
        }
    }
		

    // ********************
    // Game Services API
    // ********************	
    public class GameServices
    {
        const string m_ManagerFunctionGetter = "getGameServicesManager";
        
		public static bool IsAvailable()
		{
            return CallManagerFunction<bool>(m_ManagerFunctionGetter, "isAvailable");
		}
		
		public static void SignIn()
		{
            CallManagerFunction(m_ManagerFunctionGetter, "signIn");
		}
		
		public static void SignOut()
		{
            CallManagerFunction(m_ManagerFunctionGetter, "signOut");		
		}
		
		public static void ShowAchievements()
		{
            CallManagerFunction(m_ManagerFunctionGetter, "showAchievements");
		}
		
		public static void ShowLeaderboards()
		{
            CallManagerFunction(m_ManagerFunctionGetter, "showLeaderboards");
		}
		
		public static void UnlockAchievement(string achId, float progress, int steps)
		{
            // Forwards to updateAchievement with three arguments in this order: the id, progress
            // as a float and steps as an int.
            CallManagerFunction(m_ManagerFunctionGetter, "updateAchievement", achId, progress, steps);
		}
		
		public static void UpdateLeaderboard(string leaderboardId, float score)
		{
            CallManagerFunction(m_ManagerFunctionGetter, "updateLeaderboard", leaderboardId, score);
		}
		
		public static void ShowLeaderboard(string id)
		{
            CallManagerFunction(m_ManagerFunctionGetter, "showLeaderboard", id);
		}

        public static bool IsSignedIn()
        {
            return CallManagerFunction<bool>(m_ManagerFunctionGetter, "isSignedIn");
        }

		/// <summary>
		/// Cloud reads the enclosing class's constant, so its calls share the same cached
		/// game-services manager.
		/// </summary>
		public class Cloud
		{
			public static void FetchData()
			{
                CallManagerFunction(m_ManagerFunctionGetter, "cloudFetchData");
			}

			public static bool IsAvailable()
			{
				return CallManagerFunction<bool>(m_ManagerFunctionGetter, "cloudIsAvailable");
			}

			public static string LoadAllData()
			{
				// Returns null when the manager lookup or the call fails.
				return CallManagerFunction<string>(m_ManagerFunctionGetter, "cloudLoadAllData");
			}

            public static string LoadKey(string key)
			{
				return CallManagerFunction<string>(m_ManagerFunctionGetter, "cloudLoadKey", key);
			}
			
			public static void SaveDictionaryData(string dictData)
			{
                CallManagerFunction(m_ManagerFunctionGetter, "cloudSaveDictionaryData", dictData);
			}

			public static void SaveKey(string key, string data)
			{
                CallManagerFunction(m_ManagerFunctionGetter, "cloudSaveKey", key, data);
			}

			public static void Synchronize()
			{
                CallManagerFunction(m_ManagerFunctionGetter, "cloudSynchronize");
			}

		}
    }


	/// <summary>
	/// A second route to the billing manager. It fetches the manager again before every call by
	/// passing false to getBillingManager, so it bypasses the m_PluginManagers cache. Failures are
	/// reported as an event through SendEvent rather than logged.
	/// </summary>
	public class IAB
	{
		private static AndroidJavaObject billingManager;

		/// <summary>
		/// Reassigns billingManager on every call. If the getter fails,
		/// CallMainActivityFunction&lt;T&gt; returns null, and the Call that follows throws,
		/// landing in the caller's catch block.
		/// </summary>
		private static void CheckManagerLoaded()
		{
			billingManager = AVAndroidInterface.CallMainActivityFunction<AndroidJavaObject>("getBillingManager",false);
		}

		public static void SetEncodedPublicKey(string key)
		{
			try
			{
				CheckManagerLoaded();
				billingManager.Call("setEncodedPublicKey", key);
			}
			catch (Exception e)
			{
				// The stack trace becomes the event label and the value is 0; SendEvent catches
				// its own failures through CallMainActivityFunction.
				AVAndroidInterface.GoogleAnalytics.SendEvent("AVAndroidInterface Exception", "IAB.SetEncodedPublicKey", e.StackTrace, 0);
			}
		}
		
		public static void AddSkuKey(string SKU, bool isConsumable)
		{
			try
			{
				CheckManagerLoaded();
				billingManager.Call("addSkuKey", SKU, isConsumable);
			}
			catch (Exception e)
			{
				AVAndroidInterface.GoogleAnalytics.SendEvent("AVAndroidInterface Exception", "IAB.AddSkuKey", e.StackTrace, 0);
			}
		}
		
		public static void RequestPurchase(string SKU)
		{
			try
			{
				CheckManagerLoaded();
				billingManager.Call("requestPurchase", SKU);
			}
			catch (Exception e)
			{
				AVAndroidInterface.GoogleAnalytics.SendEvent("AVAndroidInterface Exception", "IAB.RequestPurchase", e.StackTrace, 0);
			}
		}
		
		public static void RestorePurchases()
		{
			try
			{
				CheckManagerLoaded();

				billingManager.Call("restorePurchases");
			}
			catch (Exception e)
			{
				AVAndroidInterface.GoogleAnalytics.SendEvent("AVAndroidInterface Exception", "IAB.RestorePurchases", e.StackTrace, 0);
			}
		}

		public static void RequestPurchasePrices()
		{
			try
			{
				CheckManagerLoaded();
				billingManager.Call("requestPurchasePrices");
			}
			catch (Exception e)
			{
				AVAndroidInterface.GoogleAnalytics.SendEvent("AVAndroidInterface Exception", "IAB.RequestPurchasePrices", e.StackTrace, 0);
			}
		}
	}

	public class Notifications
    {
        /// <summary>
        /// Key and getter shared by all notification calls.
        /// </summary>
        const string m_ManagerFunctionGetter = "getNotificationManager";
        
		public static bool IsPushRegistered()
		{
            return CallManagerFunction<bool>(m_ManagerFunctionGetter, "isPushRegistered");
		}			

		public static void RegisterPushNotifications(string senderId, string serverUrl)
		{
            CallManagerFunction(m_ManagerFunctionGetter, "registerPushNotificationsWithSenderId", senderId, serverUrl);
		}			

		public static void UnregisterPushNotifications()
		{
            CallManagerFunction(m_ManagerFunctionGetter, "unregisterPushNotications");
		}			

		public static void ScheduleLocalNotification(string title, string message, long delaySeconds, int identifier)
		{
            // delaySeconds and identifier travel as a Java long and a Java int, in this order
            // after the two strings.
            CallManagerFunction(m_ManagerFunctionGetter, "scheduleLocalNotification", title, message, delaySeconds, identifier);
		}			

		public static void ClearAllLocalNotifications()
		{
            CallManagerFunction(m_ManagerFunctionGetter, "clearAllLocalNotifications");
		}
        
		public static string GetNotificationsMessage()
		{
            return CallManagerFunction<string>(m_ManagerFunctionGetter, "getNotificationsMessage");
		}	
    }
    
    /// <summary>
    /// Hidden helper component. Init creates it once on a new GameObject, and Unity calls its
    /// LateUpdate after every Update of the frame, which resets the outer caches.
    /// </summary>
    public class AndroidInterfaceCacheClearer : MonoBehaviour
    {
        public static void Init()
        {
            // Unity's overloaded null comparison also treats a destroyed component as null, so the
            // clearer is created again if its GameObject is destroyed, for example on a scene
            // load.
            if (m_CacheClearer == null)
            {
                m_CacheClearer = new GameObject("AVAndroidInterfaceCacheClearer").AddComponent<AndroidInterfaceCacheClearer>();
            }
        }

        public void LateUpdate()
        {
            // Calls the outer static ClearCache, which nested types can reach directly.
            ClearCache();
        }
    }
}
