/*
 * Reports game analytics to Firebase. The first instance to Start becomes Instance and runs Init.
 * Init asks Firebase to check and fix its dependencies; when the result is Available, it turns on
 * collection, sets the sign-up property and uses the device identifier as the user ID. Each Log
 * method sends one event, named either by a fixed string or by a prefix joined with its argument;
 * for example, LogLevel(5) sends GAME_LEVEL_5. Most of them swallow any exception.
 */
using Firebase;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FireBaseManager : MonoBehaviour
{

    /// <summary>
    /// Stays UnavailableOther until the asynchronous dependency check reports its result.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    public static FireBaseManager Instance { get; set; }

    void Start ()
    {
        if (Instance == null)
        {
            Debug.Log("INIT");
            Instance = this;
            Init();
        }
    }

    void Init ()
    {
        // setup counter dictionary
        sceneCounterDict = new Dictionary<string, CounterDetail>();

        // The continuation runs after the check completes, so analytics setup finishes some time
        // after Start has returned.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    void InitializeFirebase ()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");

        // Uses the device identifier from Unity's SystemInfo as the analytics user ID.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
    }

    public void LogLevel(int level)
    {
        try
        {
            Debug.Log("LOG LEVEL" + level);
            // Each level number gives a distinct event name, such as GAME_LEVEL_12.
            FirebaseAnalytics.LogEvent("GAME_LEVEL_" + level);
        }
        catch { }
    }

    public void RetryLevel(int level)
    {
        try
        {
            Debug.Log("LOG RETRY " + level);
            FirebaseAnalytics.LogEvent("RETRY_LEVEL_" + level);
        }
        catch { }
    }

    public void LogUseHint(int level)
    {
        Debug.Log("LOG USE HINT");
        // Unlike most loggers here, this call and the two methods below are not inside try/catch,
        // so an exception reaches the caller.
        FirebaseAnalytics.LogEvent("HINT_LEVEL_" + level);
    }

    public void LogUseSkip(int level)
    {
        Debug.Log("LOG USE Skip");
        FirebaseAnalytics.LogEvent("SKIP_LEVEL_" + level);
    }

    public void LogRemoveAd()
    {
        FirebaseAnalytics.LogEvent("REMOVE_AD_SUCCESS");
    }

    public void LogPressPremium()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM");
        }
        catch { }
    }

    public void LogPressPremiumBanner()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM_BANNER");
        }
        catch { }
    }

    public void LogPressPremiumSettings()
    {
        Debug.Log("LOG PREMIUM");
        try
        {
            FirebaseAnalytics.LogEvent("PREMIUM_SETTINGS");
        }
        catch { }
    }


    public void LogPressSettings()
    {
        try
        {
            Debug.Log("LOG SETTINGS");
            FirebaseAnalytics.LogEvent("SETTINGS");
        }
        catch { }
    }

    public void LogPressHint()
    {
        Debug.Log("LOG HINT");
        try
        {
            FirebaseAnalytics.LogEvent("HINT");
        }
        catch { }
    }

    public void LogPressSkip()
    {
        Debug.Log("LOG SKIP");
        try
        {
            FirebaseAnalytics.LogEvent("SKIP");
        }
        catch { }
    }

    public void LogFreeHint()
    {
        Debug.Log("LOG FREE_HINT");
        try
        {
            FirebaseAnalytics.LogEvent("FREE_HINT");
        }
        catch { }
    }

    public void LogTopPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("TOP_BUTTON");
        }
        catch { }
    }

    public void LogBottomPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("BOTTOM_BUTTON");
        }
        catch { }
    }

    public void LogToCurrentPress()
    {
        Debug.Log("LOG TOP_BUTTON");
        try
        {
            FirebaseAnalytics.LogEvent("CURRENT_BUTTON");
        }
        catch { }
    }

    public void LogWaiting()
    {
        Debug.Log("LOG WAITING");
        try
        {
            FirebaseAnalytics.LogEvent("WAIT_BUTTON");
        }
        catch { }
    }

    public void LogRateStar(int index)
    {
        Debug.Log("LOG rate star");
        try
        {
            // One event name per rating, such as RATE_STAR_4 for index 4.
            FirebaseAnalytics.LogEvent("RATE_STAR_" + index);
        }
        catch { }
    }

    public void LogMessage(string key)
    {
        Debug.Log("LOG key");
        try
        {
            // The key is appended as given, so each distinct key yields its own event name.
            FirebaseAnalytics.LogEvent("RECEIVED_CODE_" + key);
        }
        catch { }
    }

    #region Counter



    /// <summary>
    /// Created empty in Init, with a CounterDetail per string key.
    /// </summary>
    Dictionary<string, CounterDetail> sceneCounterDict;

    /// <summary>
    /// Tracks one counter: the enumerator that runs it, its scene name and whether it is running.
    /// The constructor sets only the name, leaving counter null and isCounting false.
    /// </summary>
    class CounterDetail
    {
        public IEnumerator counter;
        public string sceneName;
        public bool isCounting;

        public CounterDetail(string name)
        {
            sceneName = name;
        }
    }

    #endregion
}
