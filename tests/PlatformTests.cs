/*
 * Checks the calls the game sends to the Android side, which the host records in AndroidCalls.
 * These cover games sign-in and leaderboards, Facebook login and posts, and ads in the full
 * version. Calls counts the recorded calls to one method name.
 */
using UnityEngine;
using Xunit;
using static Program;

public class PlatformTests : TestScene
{
	static int Calls(string method) { return Host.AndroidCalls.FindAll(c => c.Method == method).Count; }

	[Fact]
	public void GamesSignInAndLeaderboardsGoThroughTheActivityTheMainMenuHandsOver()
	{
		GoogleGamesController games = GoogleGamesController.Instance;
		// Before any main menu exists, sign-in is expected to reach no Android method.
		games.SignIn();
		Assert.Empty(Host.AndroidCalls);

		// Adding the main menu is what lets the sign-in below go through.
		Add<MainMenuGUI>(new GameObject("Main Menu"));
		games.SignIn();
		Assert.True(games.GetIsSignedIn());
		games.SaveLeadboard(500);
		// The board depends on HelpFindingHiddenObjects, which is on by default. While it is on,
		// 500 goes to the Easy board; once it is off, 600 goes to the Hard board.
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.HelpFindingHiddenObjects, false);
		games.SaveLeadboard(600);
		games.SignOut();
		Assert.False(games.GetIsSignedIn());
		Assert.Equal(500, Host.AndroidCalls.Find(c => c.Method == "GameCenter_SaveScore_Easy").Args[0]);
		Assert.Equal(600, Host.AndroidCalls.Find(c => c.Method == "GameCenter_SaveScore_Hard").Args[0]);
	}

	[Fact]
	public void FacebookPostsFollowTheConnectionAndOptInSettings()
	{
		// A stored connection flag and user name make the connector call Login on its first frame.
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.IsConnectedToFacebook, true);
		SettingsManager.Instance.SaveStringSetting(SettingsKeyEnum.CurrentFacebookUserName, "Ann");
		FacebookConnector connector = Add<FacebookConnector>(new GameObject("Facebook"));
		Host.Frame(1f / 30);
		Assert.Equal(1, Calls("Login"));

		// While CanPostScoresOnFacebook is unset, the automatic post is dropped. Once it is set,
		// both the automatic and the manual post are sent, each carrying the stored user name or
		// score.
		connector.PostScoreAuto("01-01", 1200);
		Assert.Equal(0, Calls("PostMessage"));
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.CanPostScoresOnFacebook, true);
		connector.PostScoreAuto("01-01", 1200);
		connector.PostHighScoreManual("01-01", 1300);
		AndroidCall[] posts = Host.AndroidCalls.FindAll(c => c.Method == "PostMessage").ToArray();
		Assert.Equal(2, posts.Length);
		Assert.StartsWith("Ann just reached 1200 points on level 01-01", (string)posts[0].Args[0]);
		Assert.Contains("highscore is 1300", (string)posts[1].Args[0]);
	}

	[Fact]
	public void TheFullVersionShowsNoAds()
	{
		// The full version is the default game version. Pausing with escape is expected to show
		// Continue and call no ShowAd.
		LoadExampleLevel();
		Add<ChartBoostAD>(Camera.main.gameObject);
		Host.Frame(1f / 30);
		Host.PressKey(KeyCode.Escape);
		Host.Frame(1f / 30);
		Assert.Equal(0, Calls("ShowAd"));
		Assert.Contains("Continue", Labels());
	}
}
