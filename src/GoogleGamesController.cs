/*
 * Passes sign-in, leaderboard and achievement calls by method name to an Android Java activity
 * held by a lazily created instance. SetCurrentActivity must be called first. Until then each
 * action logs a warning and does nothing, and GetIsSignedIn returns false. SaveLeadboard picks
 * between two score methods using the HelpFindingHiddenObjects setting.
 */
using System;
using UnityEngine;

public class GoogleGamesController
{
	
	//Singleton pattern;	
	private static volatile GoogleGamesController _instance;
	private static object _lock = new System.Object();
	/// <summary>
	/// Stays null until SetCurrentActivity runs. Passing null again returns every call to the
	/// warning path.
	/// </summary>
	private AndroidJavaObject currentActivity;
	

	private GoogleGamesController ()
	{
	}
	
	public static GoogleGamesController Instance {
		get {
			if (_instance == null) {
				lock (_lock) {
					if (_instance == null) {
						_instance = new GoogleGamesController ();
					}
				}
			}
			
			return _instance;
		}

	}

	public void SetCurrentActivity (AndroidJavaObject activity)
	{
		currentActivity = activity;
	}
	
	public void SignIn ()
	{
		if (currentActivity == null) {
			Debug.LogWarning ("Cannot find the GameCenter activity");
			return;
		}

		currentActivity.Call ("GameCenter_SignIn", string.Empty);
	}
	
	public bool GetIsSignedIn ()
	{
		if (currentActivity == null) {
			return false;
		}

		// Reports not signed in without a Java call when no activity is set.
		return currentActivity.Call<bool> ("GameCenter_GetIsSignedIn",string.Empty);
	}
	
	public void SignOut ()
	{
		if (currentActivity == null) {
			Debug.LogWarning ("Cannot find the GameCenter activity");
			return;
		}
		
		currentActivity.Call ("GameCenter_SignOut", string.Empty);
	}
	
	public void ShowLeadboards ()
	{
		if (currentActivity == null) {
			Debug.LogWarning ("Cannot find the GameCenter activity");
			return;
		}

		currentActivity.Call ("GameCenter_ShowLeadboards", string.Empty);
	}
	
	public void UnlockAchivement (string AchivementType)
	{
		if (currentActivity == null) {
			Debug.LogWarning ("Cannot find the GameCenter activity");
			return;
		}

		currentActivity.Call ("GameCenter_UnlockAchivement", AchivementType);
	}
	
	public void SaveLeadboard (int Score)
	{
		// The setting is read before the null check, so it is read even when the call is then
		// dropped. True sends the score to the easy board and false to the hard one.
		bool isEasyGameLevel = SettingsManager.Instance.GetBoolSettings (SettingsKeyEnum.HelpFindingHiddenObjects);

		if (currentActivity == null) {
			Debug.LogWarning ("Cannot find the GameCenter activity");
			return;
		}
		
		if (isEasyGameLevel) {
			currentActivity.Call ("GameCenter_SaveScore_Easy", Score);			
		} else {
			currentActivity.Call ("GameCenter_SaveScore_Hard", Score);			
		}	
	}
}
