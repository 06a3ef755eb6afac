// Test helpers: a fresh engine scene and game state for each test, the example's level, and frames
// run until something shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene
{
	protected TestScene()
	{
		NewGame();
	}

	/// <summary>An empty scene, no saved progress, the game's singletons made anew.</summary>
	protected static void NewGame()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", null);
		PlayerPrefs.DeleteAll();
		foreach (Type singleton in new[] { typeof(AchievementController), typeof(GoogleGamesController), typeof(ScoreHandler), typeof(SettingsManager) })
			singleton.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		iTween.tweens.Clear();
		// Nothing listens there: a test reaches the score server stand-in only where it starts one.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
	}

	protected static void LoadExampleLevel()
	{
		Host.LayerNames[8] = "Ground";
		Host.RegisterLevel("01_01", Program.BuildLevel);
		Application.LoadLevel("01_01");
		Host.Run(2f / 30);
	}

	protected static List<string> Labels() { return Host.Drawn.Where(d => d.Text != null).Select(d => d.Text).ToList(); }
	protected static List<string> Textures() { return Host.Drawn.Where(d => d.Text == null).Select(d => d.Texture).ToList(); }

	/// <summary>A bare player that the scripts find by its tag, moved by its CharacterController.</summary>
	protected static GameObject Walker(Vector3 position)
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = position;
		Add<CharacterController>(player);
		return player;
	}

	protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	protected static InGameMenuHandler Menu { get { return Camera.main.GetComponent<InGameMenuHandler>(); } }

	protected static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
	}

	/// <summary>Runs frames until the condition holds or the game's clock reaches the limit.</summary>
	protected static void FramesUntil(Func<bool> condition, float timeLimit)
	{
		while (!condition() && Time.time < timeLimit)
			Host.Frame(1f / 30);
	}

	/// <summary>Loads the example's level and walks straight on, over the keys into the exit, until the round-complete screen shows.</summary>
	protected static void CompleteRound()
	{
		float timeLimit = Time.time + 30;
		LoadExampleLevel();
		Host.SetAxis("Vertical", 1);
		FramesUntil(() => Labels().Contains("Your Score") || Labels().Contains("New Highscore"), timeLimit);
	}

	/// <summary>Runs frames until the condition holds, for at most some seconds of real time (downloads run in it).</summary>
	protected static void RunUntil(Func<bool> condition)
	{
		DateTime deadline = DateTime.Now.AddSeconds(10);
		while (!condition() && DateTime.Now < deadline)
		{
			Host.Frame(1f / 30);
			System.Threading.Thread.Sleep(5);
		}
		Assert.True(condition());
	}
}
