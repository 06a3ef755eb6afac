/*
 * Unity component that sets up the native Facebook bridge at scene start and gives other scripts
 * login, logout, dialog, raw Graph request and score-posting calls. Start initializes the plugin
 * with the stored app ID and the permission list, then logs in again when the saved settings mark
 * the user as connected. The request and posting methods call Login first. The posts then read the
 * connection flag and the stored user name from SettingsManager, and the automatic variants also
 * need a per-kind opt-in setting.
 */
using UnityEngine;

public class FacebookConnector : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		Debug.Log("FacebookConnector Component Started");
		// Init is guarded inside the plugin, so a second connector in a later scene reuses the
		// first app ID and permissions.
		FacebookUnityPlugin.Init(SettingsManager.Instance.GetFacebookAppID, permissions);
		Debug.Log("FacebookConnector Component / Init Event Completed");

		if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
		{
			FacebookUnityPlugin.Login();
		}
	}

	/// <summary>
	/// Static, so every connector instance passes the same list to the plugin.
	/// </summary>
	static string[] permissions = new string[]
	{
		// To publish a stream request the app requires the permision "publish_stream".
		"publish_stream",
	};

	public void FacebokLogin()
	{
		FacebookUnityPlugin.Login();
	}
	
	public void FacebookLogout()
	{
		FacebookUnityPlugin.Logout();
	}

	public string GetFacebookResponse()
	{
		return FacebookUnityPlugin.response;
	}

	public void ShowFacebookDialig(string GraphPath, string Params)
	{
		FacebookUnityPlugin.ShowDialog(GraphPath, Params);
	}
	
	public void FacebookGenericRequest(string Graph, string Parameters, string Method, string Status)
	{
		// Login runs before the request; the plugin ignores both calls if Init has not run yet.
		FacebookUnityPlugin.Login ();
		FacebookUnityPlugin.GenericRequest(Graph, Parameters, Method, Status);
	}

	public void PostHighScoreManual(string Level, int HighScore)
	{
		FacebookUnityPlugin.Login ();

		// The branch reads the saved setting; the Login call above returns nothing that is checked
		// here.
		if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
		{	
			string username = SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName);
			FacebookUnityPlugin.PostMessage(username + " just reached a new highscore on level " + Level + " with Era's Adventures. The new highscore is " + HighScore + ".");
		}
		else
		{
			Debug.LogWarning("The user is not connected to facebook");
		}
	}
	
	public void PostScoreManual(string Level, int Score)
	{
		FacebookUnityPlugin.Login ();

		if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
		{	
			string username = SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName);
			// With Level "01-02" and Score 150 the text is the stored user name followed by " just
			// reached 150 points on level 01-02" and the game's closing phrase.
			FacebookUnityPlugin.PostMessage(username + " just reached " + Score + " points on level " + Level + " with Era's Adventures.");
		}
		else
		{
			Debug.LogWarning("The user is not connected to facebook");
		}
	}
	
	public void PostHighScoreAuto(string Level, int HighScore)
	{
		FacebookUnityPlugin.Login ();

		// Automatic high-score posts need both the connection flag and the separate high-score
		// opt-in; if either is false, only a warning is logged.
		if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook)  && SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.CanPostHighScoresOnFacebook))
		{	
			string username = SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName);
			FacebookUnityPlugin.PostMessage(username + " just reached a new highscore on level " + Level + " using Era's Adventures with -  " + HighScore + " points.");
		}
		else
		{
			Debug.LogWarning("The user is not connected to facebook or posting scores is not allowed." + "Is Logged IN: " + SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook));
		}
	}
	
	public void PostScoreAuto(string Level, int Score)
	{
		FacebookUnityPlugin.Login ();

		// Uses the plain score opt-in, not the high-score one.
		if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook) && SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.CanPostScoresOnFacebook))
		{	
			string username = SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName);
			FacebookUnityPlugin.PostMessage(username + " just reached " + Score + " points on level " + Level + " with Era's Adventures.");
		}
		else
		{
			Debug.LogWarning("The user is not connected to facebook or posting scores is not allowed." + "Is Logged IN: " + SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook));
		}
	}	
}
