/*
 * Sends analytics events to Firebase. Start makes the first instance the singleton and runs Init,
 * which checks Firebase dependencies asynchronously and enables collection and user properties
 * only when the status is Available. Each log method builds an event name from fixed text,
 * sometimes followed by a number, and most of them swallow any exception so analytics errors
 * cannot interrupt play.
 */
using System;
using Firebase;
using UnityEngine;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;

public class FireBaseManager : MonoBehaviour {

	private Dictionary<string, CounterDetail> sceneCounterDict;

	public static FireBaseManager Instance { get; set; }
	/// <summary>
	/// Holds UnavailableOther until the asynchronous dependency check writes its result.
	/// </summary>
	DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

	/// <summary>
	/// The first instance sets up Firebase and sceneCounterDict through Init.
	/// </summary>
	void Start () {
		if (Instance == null) {
			Debug.Log ("INIT");
			Instance = this;
			Init ();
		}
	}

    void Init() {
		sceneCounterDict = new Dictionary<string, CounterDetail>();
		// The continuation runs when the check completes, possibly after other log calls have
		// already been made.
		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
		{
            // task.Result rethrows if the check itself failed, and that exception stays inside the
            // continuation.
            dependencyStatus = task.Result;
			if (dependencyStatus == DependencyStatus.Available)
			{
				InitializeFirebase();
			}
			else
			{
				Debug.LogError(String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
			}
		});
    }

	/// <summary>
	/// Pairs a scene name with a coroutine and a flag saying whether it is counting.
	/// </summary>
	class CounterDetail {
		public IEnumerator counter;
		public string sceneName;
		public bool isCounting;


		public CounterDetail(string name) {
			sceneName = name;
		}
	}

    private void InitializeFirebase()
	{
		Debug.Log("Enabling data collection.");
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

		Debug.Log("Set user properties.");

		// Set the user's sign up method.
		FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
		// Set the user ID.
		FirebaseAnalytics.SetUserId("uber_user_510");
	}

	/// <summary>
	/// The level number is appended to the name, so level 12 logs GAME_LEVEL_12.
	/// </summary>
	public void LogLevel(int level)
	{
        try{
		Debug.Log("LOG LEVEL" + level);
		FirebaseAnalytics.LogEvent("GAME_LEVEL_" + level);
        }
        catch{}
	}

	public void RetryLevel(int level){
        try{
		Debug.Log("LOG RETRY " + level);
		FirebaseAnalytics.LogEvent("RETRY_LEVEL_" + level);
        }
        catch{}
	}

	/// <summary>
	/// Unlike most log methods here, this one and the two after it have no try/catch, so a Firebase
	/// exception reaches the caller.
	/// </summary>
	public void LogUseHint(int level)
	{
		Debug.Log ("LOG USE HINT");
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
		Debug.Log ("LOG PREMIUM");
        try{
		FirebaseAnalytics.LogEvent("PREMIUM");
        }
        catch{}
	}

	public void LogPressPremiumBanner()
	{
		Debug.Log ("LOG PREMIUM");
        try{
		FirebaseAnalytics.LogEvent("PREMIUM_BANNER");
        }
        catch{}
	}

	public void LogPressPremiumSettings()
	{
		Debug.Log ("LOG PREMIUM");
        try{
		FirebaseAnalytics.LogEvent("PREMIUM_SETTINGS");
        }
        catch{}
	}

	public void LogPressSettings()
	{
        try
        {
            Debug.Log("LOG SETTINGS");
            FirebaseAnalytics.LogEvent("SETTINGS");
        }
        catch{}
	}

	public void LogPressHint()
	{
		Debug.Log ("LOG HINT");
        try{
		FirebaseAnalytics.LogEvent("HINT");
        }
        catch{}
	}

	public void LogPressSkip()
	{
		Debug.Log ("LOG SKIP");
        try{
		FirebaseAnalytics.LogEvent("SKIP");
        }
        catch{}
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
		Debug.Log ("LOG TOP_BUTTON");
        try{
		FirebaseAnalytics.LogEvent("TOP_BUTTON");
        }
        catch{}
	}

	public void LogBottomPress()
	{
		Debug.Log ("LOG TOP_BUTTON");
        try{
		FirebaseAnalytics.LogEvent("BOTTOM_BUTTON");
        }
        catch{}
	}

	public void LogToCurrentPress()
	{
		Debug.Log ("LOG TOP_BUTTON");
        try{
		FirebaseAnalytics.LogEvent("CURRENT_BUTTON");
        }
        catch{}
	}

	public void LogWaiting()
	{
		Debug.Log ("LOG WAITING");
        try{
		FirebaseAnalytics.LogEvent("WAIT_BUTTON");
        }
        catch{}
	}

	/// <summary>
	/// The index is appended, so index 4 logs RATE_STAR_4.
	/// </summary>
	public void LogRateStar(int index)
	{
		Debug.Log ("LOG rate star");
        try{
		FirebaseAnalytics.LogEvent("RATE_STAR_" + index);
        }
        catch{}
	}
}
