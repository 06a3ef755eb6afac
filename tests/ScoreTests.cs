/*
 * Checks scoring: the score formula, level names fixed for the rank URLs, the high score kept in
 * PlayerPrefs, and the global rank fetched over HTTP from a local ScoreServer. The base class
 * points HttpClient's default proxy at a port where nothing listens. The ranking test points it at
 * its own server so that the game's requests reach that server.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Program;

public class ScoreTests : TestScene
{
	[Fact]
	public void RoundsAreRankedByTheScoreServerAmongAllPlayers()
	{
		// The server is created with port 0, and its Port is read back for the proxy address.
		ScoreServer server = new ScoreServer(0);
		Task serving = server.Serve();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
		string first = SettingsManager.Instance.GetPlayerID();
		CompleteRound();
		RunUntil(() => Labels().Contains("Global Rank: #1"));

		// A second player id, playing with left shift held, also takes rank 1 with a new high
		// score. The first player's next round on 01_01 is then ranked 2.
		SettingsManager.Instance.SaveStringSetting(SettingsKeyEnum.PlayerUniqueID, "second");
		Host.HoldKey(KeyCode.LeftShift, true);
		CompleteRound();
		RunUntil(() => Labels().Contains("Global Rank: #1"));
		Assert.Contains("New Highscore", Labels());

		SettingsManager.Instance.SaveStringSetting(SettingsKeyEnum.PlayerUniqueID, first);
		Host.HoldKey(KeyCode.LeftShift, false);
		Application.LoadLevel("01_01");
		RunUntil(() => Labels().Contains("Global Rank: #2"));
	}

	[Fact]
	public void WithoutAScoreServerTheRankStaysEmptyAndOnlyAnErrorIsLogged()
	{
		// With nothing listening, exactly one error must be logged. The rank label stays without a
		// number, and the new high score still shows.
		CompleteRound();
		RunUntil(() => Host.Errors.Count > 0);
		Host.Run(1);
		Assert.Contains("Global Rank: #", Labels());
		Assert.Single(Host.Errors);
		Assert.Contains("New Highscore", Labels());
	}

	[Fact]
	public void ScoreFallsWithTheTimeUsedAndAHighScoreIsKeptOnlyWhenBeaten()
	{
		// With 180 seconds allowed, using 0 gives 100000, using 90 gives 50000 and using 180 gives
		// 0.
		Assert.Equal(100000, ScoreHandler.CalculateScore(180, 0));
		Assert.Equal(50000, ScoreHandler.CalculateScore(180, 90));
		Assert.Equal(0, ScoreHandler.CalculateScore(180, 180));

		// A stored 99999 must survive the round, which shows Your Score rather than New Highscore.
		PlayerPrefs.SetInt("highscore_01_01", 99999);
		CompleteRound();
		Assert.Contains("Your Score", Labels());
		Assert.Contains("Highscore: 99999", Labels());
		Assert.Equal(99999, PlayerPrefs.GetInt("highscore_01_01", 0));
	}

	[Fact]
	public void LevelNamesAreFixedForTheRankUrls()
	{
		// 01_02 becomes 01- 02, 01_01_Snow becomes Winter Preview, and menu_main gives an empty
		// string. The URL builders then drop the spaces.
		Assert.Equal("01- 02", ScoreHandler.GetFixedLevelName("01_02"));
		Assert.Equal("Winter Preview", ScoreHandler.GetFixedLevelName("01_01_Snow"));
		Assert.Equal("", ScoreHandler.GetFixedLevelName("menu_main"));
		SettingsManager.Instance.SaveStringSetting(SettingsKeyEnum.PlayerUniqueID, "me");
		Assert.EndsWith("?Action=AddScore&UserID=me&LevelName=01-02&Android=True&Score=7", SettingsManager.Instance.BuildSetRankURL("01- 02", 7));
		Assert.EndsWith("?Action=GetScore&UserID=me&LevelName=WinterPreview&Android=True", SettingsManager.Instance.BuildGetRankURL("Winter Preview"));
	}
}
