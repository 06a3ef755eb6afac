/*
 * Tracks gameplay events (levels loaded, failed and completed, barrels exploded, chests found,
 * jumps) and tests them against the rule of each achievement. Unlocked achievements are saved and
 * sent on to GoogleGamesController. One lazily created instance holds all state. Each public event
 * method adds a record stamped with Time.time to one or more history lists, then calls
 * CheckAchivements with an event kind. The death and completion methods then call
 * ResetOneLevelAchivements. LoadLevel should run at the start of each level, because it replaces
 * the per-level lists and clears the jump and fire flags that level completion reads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Boomlagoon.JSON;

public class AchievementController
{
	
	//Singleton pattern;	
	private static volatile AchievementController _instance;
	/// <summary>
	/// Lock object for the double-checked creation in Instance.
	/// </summary>
	private static object _lock = new System.Object();

	/// <summary>
	/// Holds only the achievements that were still locked when loaded. It stays empty in the XMAS
	/// game version, so in that version no event can unlock anything.
	/// </summary>
	private readonly List<Achievement> m_AllAchievements = new List<Achievement>();
	
	//Values to be checked on event
	readonly List<AchivementAction<string>> LevelsLoaded = new List<AchivementAction<string>>();
	readonly List<AchivementAction<string>> LevelsFailed = new List<AchivementAction<string>>();
	readonly List<AchivementAction<string>> LevelsFailedFromLava = new List<AchivementAction<string>>();
	readonly List<AchivementAction<string>> LevelsFailedFromFall = new List<AchivementAction<string>>();
	/// <summary>
	/// Every death method clears this list, so its count is the run of completions since the last
	/// death, which Immortality compares.
	/// </summary>
	readonly List<AchivementAction<string>> LevelsCompleted = new List<AchivementAction<string>>();
	/// <summary>
	/// Copied from LoadLevel's arguments. It is the level's total that ActionMan compares with
	/// ObjectsExploded, just as TreasureHunter compares AllChests with ChestsFound.
	/// </summary>
	readonly List<AchivementAction<BarelExplosion>> AllExplodableObjects = new List<AchivementAction<BarelExplosion>>();
	readonly List<AchivementAction<BarelExplosion>> ObjectsExploded = new List<AchivementAction<BarelExplosion>>();
	readonly List<AchivementAction<ChestParticles>> AllChests = new List<AchivementAction<ChestParticles>>();
	readonly List<AchivementAction<ChestParticles>> ChestsFound = new List<AchivementAction<ChestParticles>>();
	/// <summary>
	/// Cleared by LoadLevel after its checks and read on level completion by HowToJump and
	/// HowToShot. No code in this class sets them true.
	/// </summary>
	public bool HasJumped = false;
	public bool HasFired = false;
	
	/// <summary>
	/// The Lonely window is Friday with a local hour strictly greater than 20, so 21:00 to 23:59; a
	/// load at 20:30 does not qualify.
	/// </summary>
	static DayOfWeek LonelyAchivementFridayDay = DayOfWeek.Friday;
	static int LonelyAchivementHour = 20;

	
	/// <summary>
	/// Returning early in the XMAS version skips LoadAchivements and leaves m_AllAchievements
	/// empty.
	/// </summary>
	private AchievementController ()
	{
		if (SettingsManager.Instance.GetCurrentGameVersion() == GameVersion.XMAS) {
			return;
		}
		LoadAchivements ();
	}


	/// <summary>
	/// The null check is repeated inside the lock, so two threads that both saw null still
	/// construct just one controller.
	/// </summary>
	public static AchievementController Instance {
		get {
			if (_instance == null) {
				lock (_lock) {
					if (_instance == null) {
						_instance = new AchievementController ();
					}
				}
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Builds an Achievement for each type and keeps it only if IsUnlocked is false at that point.
	/// Achievements already unlocked are never checked or published again in this instance.
	/// </summary>
	void LoadAchivements ()
	{
		m_AllAchievements.Clear ();

		Achievement achivement;
		
		achivement = new Achievement (AchievementType.ActionMan);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}			

		achivement = new Achievement (AchievementType.ActionManJunior);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.BigFan);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.BunnyHop);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.Climber);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.DesperateFun);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.FlyWithoutParachute);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.HardToClimb);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.HotCuriosity);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.HowToJump);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.HowToShot);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.Immortality);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.Lonely);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.MultiPlayer);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.NeverMind);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.TooFast);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.TooHigh);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.TooHot);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.TreasureHunter);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}

		achivement = new Achievement (AchievementType.FastActionMan);
		if (!achivement.IsUnlocked)
		{
			m_AllAchievements.Add (achivement);
		}
	}
	
	/// <summary>
	/// Death methods record the failure, end the completion streak, run the checks and only then
	/// reset the per-level counters, so the checks still see this level's counts.
	/// </summary>
	public void DieFromLava (string LevelName)
	{
		LevelsFailed.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsFailedFromLava.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsCompleted.Clear ();
		CheckAchivements (AchivementControllerAction.IsDiedFromLavaEvent);
		ResetOneLevelAchivements ();
	}
	
	/// <summary>
	/// Same steps as DieFromLava, but the failure goes to LevelsFailedFromFall, which is what
	/// TooHigh compares.
	/// </summary>
	public void DieFromFalling (string LevelName)
	{
		LevelsFailed.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsFailedFromFall.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsCompleted.Clear ();
		CheckAchivements (AchivementControllerAction.IsDiedFromFallingEvent);
		ResetOneLevelAchivements ();
	}
	
	/// <summary>
	/// Records exactly what DieFromFalling records but raises a separate event. FlyWithoutParachute
	/// reacts only to this event, while Climber and TooHigh accept both fall events.
	/// </summary>
	public void DieFromFallingFromHighestPlace (string LevelName)
	{
		LevelsFailed.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsFailedFromFall.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsCompleted.Clear ();
		CheckAchivements (AchivementControllerAction.IsDiedFromFallingHighestPlaceEvent);
		ResetOneLevelAchivements ();
	}
	
	/// <summary>
	/// A timed-out death goes into LevelsFailed alone. It therefore shifts LevelsFailed against the
	/// fall and lava lists in the last-five comparisons of TooHigh and TooHot.
	/// </summary>
	public void DieFromTime (string LevelName)
	{
		LevelsFailed.Add (new AchivementAction<string> (LevelName, Time.time));
		LevelsCompleted.Clear ();
		CheckAchivements (AchivementControllerAction.SimplyDie);
		ResetOneLevelAchivements ();
	}

	/// <summary>
	/// No check for duplicates: passing the same chest twice adds two entries, and both count
	/// toward the TreasureHunter equality and the TooFast timing.
	/// </summary>
	public void CollectChest (ChestParticles currentChest)
	{
		ChestsFound.Add (new AchivementAction<ChestParticles> (currentChest, Time.time));
		CheckAchivements (AchivementControllerAction.IsChestFoundEvent);
	}

	/// <summary>
	/// Clears the previous level's explosion and chest data before copying in the new totals. The
	/// copies keep their own references, so later changes to the caller's lists do not reach them.
	/// The load is recorded and checked (BigFan, Lonely, MultiPlayer) before the jump and fire
	/// flags are cleared.
	/// </summary>
	public void LoadLevel (
		string LevelName,
		List<AchivementAction<BarelExplosion>> _ExpodableObjects, 
		List<AchivementAction<ChestParticles>> _AllChests)
	{
		ObjectsExploded.Clear ();
		ChestsFound.Clear ();

		AllChests.Clear ();
		AllExplodableObjects.Clear ();

		LevelsLoaded.Add (new AchivementAction<string> (LevelName, Time.time));
		foreach (AchivementAction<BarelExplosion> item in _ExpodableObjects) {
			AllExplodableObjects.Add (item);
		}
		foreach (AchivementAction<ChestParticles> item in _AllChests) {
			AllChests.Add (item);
		}
		CheckAchivements (AchivementControllerAction.IsLevelLoadedEvent);
		
		HasJumped = false;
		HasFired = false;
	}
	
	/// <summary>
	/// The completion is added before checking, so Immortality counts this level. Example: with
	/// NeededValue 3, three completions without a death unlock it on the third call.
	/// </summary>
	public void CompleteLevel (string LevelName)
	{
		LevelsCompleted.Add (new AchivementAction<string> (LevelName, Time.time));
		CheckAchivements (AchivementControllerAction.IsLevelCompleted);
		ResetOneLevelAchivements ();
	}
	
	/// <summary>
	/// Records nothing in a list; it only lets BunnyHop count one more jump.
	/// </summary>
	public void ReportJump ()
	{
		CheckAchivements (AchivementControllerAction.ReportJump);
	}

	public void ExplodeObject (BarelExplosion explosion)
	{
		ObjectsExploded.Add (new AchivementAction<BarelExplosion> (explosion, Time.time));
		CheckAchivements (AchivementControllerAction.IsObjectDistroyedEvent);
	}

	/// <summary>
	/// Runs nothing when the achievements setting is off, but the event methods have already added
	/// to the history lists, so later checks still see those records. Each achievement is tested
	/// against the event by independent if blocks. The IsUnlocked skip is read only when the loop
	/// reaches each achievement.
	/// </summary>
	void CheckAchivements (AchivementControllerAction currentEvent)
	{
		if (!SettingsManager.Instance.GetBoolSettings (SettingsKeyEnum.EnableAchievements)) {
			return;
		}

		foreach (Achievement achivement in m_AllAchievements) {
			if (achivement.IsUnlocked) {
				Debug.Log ("AchivementController.CheckAchivements.Skip: " + achivement.ToString ());
				continue;
			}

			if (
				(achivement.AchivementType == AchievementType.ActionMan) &&
				(currentEvent == AchivementControllerAction.IsObjectDistroyedEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Needs every explosive the level reported to have exploded. Example: with 4
				// barrels passed to LoadLevel, the fourth ExplodeObject unlocks it.
				if (AllExplodableObjects.Count == ObjectsExploded.Count) {
					achivement.IsUnlocked = true;
					achivement.CurrentValue = achivement.NeededValue;
					achivement.Save();
					PublishAchivement (achivement);
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.ActionManJunior) &&
				(currentEvent == AchivementControllerAction.IsObjectDistroyedEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Compares the explosion count in this level with NeededValue. CurrentValue is not
				// updated here.
				if (ObjectsExploded.Count >= achivement.NeededValue) {
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				} else {
					Debug.Log ("AchivementController.ObjectsExploded.Count: " + ObjectsExploded.Count);
				}
			}

			if (
				(achivement.AchivementType == AchievementType.BigFan) &&
				(currentEvent == AchivementControllerAction.IsLevelLoadedEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Progress is saved at each load, so the count carries over between sessions until
				// it reaches NeededValue.
				achivement.CurrentValue++;
				achivement.Save();
				if (achivement.CurrentValue >= achivement.NeededValue) {
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}
			}

			if (
				(achivement.AchivementType == AchievementType.BunnyHop) &&
				(currentEvent == AchivementControllerAction.ReportJump)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Counts jumps in memory and saves only on unlock. ResetOneLevelAchivements runs
				// on every death or completion, so the jumps must all come within one level.
				achivement.CurrentValue++;
				if (achivement.CurrentValue >= achivement.NeededValue) {
					achivement.CurrentValue = achivement.NeededValue;
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.Climber)
				) {
				if (
					(currentEvent == AchivementControllerAction.IsDiedFromFallingEvent) ||
					(currentEvent == AchivementControllerAction.IsDiedFromFallingHighestPlaceEvent)
					) {
					Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
					achivement.CurrentValue++;
					achivement.Save();
					if (achivement.CurrentValue >= achivement.NeededValue) {
						achivement.IsUnlocked = true;
						achivement.Save();
						PublishAchivement (achivement);
					}
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.FastActionMan) &&
				(currentEvent == AchivementControllerAction.IsObjectDistroyedEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Walks the explosions in order, keeping an anchor time. A later explosion less
				// than 1 second after the anchor unlocks; otherwise it becomes the new anchor.
				// Example: 3.0, 5.2, 5.9 gives anchor 3.0, then 5.2 (2.2 s away) becomes the
				// anchor, then 5.9 is 0.7 s away and unlocks. An anchor of 0 is treated as unset.
				if (ObjectsExploded.Count >= 2) {
					float time = 0;
					foreach (AchivementAction<BarelExplosion> objectExploded in ObjectsExploded) {
						if (time == 0) {
							time = objectExploded.TimeOfAction;
						} else if (Mathf.Abs (objectExploded.TimeOfAction - time) < 1f) {
							achivement.IsUnlocked = true;
							achivement.CurrentValue = achivement.NeededValue;
							achivement.Save();
							PublishAchivement (achivement);
						} else {
							time = objectExploded.TimeOfAction; 
						}
					}
				}
			}

			if (
				(achivement.AchivementType == AchievementType.FlyWithoutParachute) &&
				(currentEvent == AchivementControllerAction.IsDiedFromFallingHighestPlaceEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Unlocks on any death raised through DieFromFallingFromHighestPlace, with no
				// further condition.
				achivement.IsUnlocked = true;
				achivement.CurrentValue = achivement.NeededValue;
				achivement.Save();
				PublishAchivement (achivement);
			}
			
			if (
				(achivement.AchivementType == AchievementType.HardToClimb)
				){
				if (
					(currentEvent == AchivementControllerAction.SimplyDie) ||
					(currentEvent == AchivementControllerAction.IsDiedFromFallingEvent) ||
					(currentEvent == AchivementControllerAction.IsDiedFromFallingHighestPlaceEvent) ||
					(currentEvent == AchivementControllerAction.IsDiedFromLavaEvent)
					) {
					Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
					// Finds the length of the trailing run of failures on the same level name.
					// Example: A, B, B, B gives 3. Completions never enter LevelsFailed, so they
					// do not break the run.
					int sameLevelsFailed = 0;
					string SameLevelsFailedLevelName = string.Empty;
					foreach (AchivementAction<string> t in LevelsFailed) {
						if (SameLevelsFailedLevelName == string.Empty) {
							SameLevelsFailedLevelName = t.SenderActionObject;
							sameLevelsFailed++;
						} else {
							if (SameLevelsFailedLevelName == t.SenderActionObject) {
								sameLevelsFailed++;
							} else {
								SameLevelsFailedLevelName = t.SenderActionObject;
								sameLevelsFailed = 1;
							}
						}
					}
					if (sameLevelsFailed >= achivement.NeededValue) {
						achivement.IsUnlocked = true;
						achivement.CurrentValue = achivement.NeededValue;
						achivement.Save();
						PublishAchivement (achivement);
					}
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.HotCuriosity) &&
				(currentEvent == AchivementControllerAction.IsDiedFromLavaEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Every lava death adds one and is saved, so the total builds up across sessions.
				achivement.CurrentValue++;
				achivement.Save();
				if (achivement.CurrentValue >= achivement.NeededValue) {
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}	
			}
			
			if (
				(achivement.AchivementType == AchievementType.HowToJump) &&
				(currentEvent == AchivementControllerAction.IsLevelCompleted)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Unlocks on completing a level while HasJumped is still false.
				if (!HasJumped) {
					achivement.CurrentValue = achivement.NeededValue;
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.HowToShot) &&
				(currentEvent == AchivementControllerAction.IsLevelCompleted)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				if (!HasFired) {
					achivement.CurrentValue = achivement.NeededValue;
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.Immortality) &&
				(currentEvent == AchivementControllerAction.IsLevelCompleted)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// LevelsCompleted only holds completions since the last death, so this needs
				// NeededValue completions in a row without dying.
				if (LevelsCompleted.Count >= achivement.NeededValue) {
					achivement.CurrentValue = achivement.NeededValue;
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.Lonely) &&
				(currentEvent == AchivementControllerAction.IsLevelLoadedEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Uses the device's local clock, read at the moment the level is loaded.
				if (DateTime.Now.DayOfWeek == LonelyAchivementFridayDay) {
					if (DateTime.Now.Hour > LonelyAchivementHour) {
						achivement.CurrentValue = achivement.NeededValue;
						achivement.IsUnlocked = true;
						achivement.Save();
						PublishAchivement (achivement);
					}
				}				
			}
			
			if (
				(achivement.AchivementType == AchievementType.MultiPlayer) &&
				(currentEvent == AchivementControllerAction.IsLevelLoadedEvent)
				) {
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Counted the same way as BigFan: one more on every level load, saved each time.
				achivement.CurrentValue++;
				achivement.Save();
				if (achivement.CurrentValue >= achivement.NeededValue) {
					achivement.IsUnlocked = true;
					achivement.Save();
					PublishAchivement (achivement);
				}	
			}
			
			if (
				(achivement.AchivementType == AchievementType.NeverMind)
				) {
				if (
					(currentEvent == AchivementControllerAction.IsDiedFromFallingEvent) ||
					(currentEvent == AchivementControllerAction.IsDiedFromFallingHighestPlaceEvent) ||
					(currentEvent == AchivementControllerAction.IsDiedFromLavaEvent) ||
					(currentEvent == AchivementControllerAction.SimplyDie)
					) {
					Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
					// Counts failures per level name across the whole history, consecutive or not.
					// Example: A, B, A, A gives A=3. The first level that reaches NeededValue
					// unlocks it, and the break stops the scan there.
					Dictionary<string,int> dieCount = new Dictionary<string, int> ();
					foreach (AchivementAction<string> failedLevel in LevelsFailed) {
						if (dieCount.ContainsKey (failedLevel.SenderActionObject)) {
							dieCount [failedLevel.SenderActionObject] = dieCount [failedLevel.SenderActionObject] + 1;
						} else {
							dieCount.Add (failedLevel.SenderActionObject, 1);
						}
					}
					foreach (KeyValuePair<string,int> keyValue in dieCount) {
						if (keyValue.Value >= achivement.NeededValue) {
							achivement.CurrentValue = achivement.NeededValue;
							achivement.IsUnlocked = true;
							achivement.Save();
							PublishAchivement (achivement);
							break;
						}
					}
				}
			}

			if (
				(achivement.AchivementType == AchievementType.TooFast) &&
				(currentEvent == AchivementControllerAction.IsChestFoundEvent)
				){
				Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
				// Needs at least two chests. It takes the second-to-last and last entries and
				// unlocks when the gap between them is at least NeededValue, storing the gap.
				// Example: times 10 and 14 with NeededValue 3 give a gap of 4, so it unlocks with
				// CurrentValue 4.
				if (ChestsFound.Count > 1) {
					List<AchivementAction<ChestParticles>> beforeChest = 
						ChestsFound.GetRange (ChestsFound.Count - 2, 1);

					List<AchivementAction<ChestParticles>> currentChest = 
						ChestsFound.GetRange (ChestsFound.Count - 1, 1);

					if ((beforeChest.Count > 0) && (currentChest.Count > 0)) {

						float beforeChestTime = beforeChest [0].TimeOfAction;
						float currentChestTime = currentChest [0].TimeOfAction;
						if (Math.Abs (currentChestTime - beforeChestTime) >= achivement.NeededValue) {
							achivement.CurrentValue = Math.Abs (currentChestTime - beforeChestTime);
							achivement.IsUnlocked = true;
							achivement.Save();
							PublishAchivement (achivement);
						}

					}
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.TooHigh)
				) {
				if (
					(currentEvent == AchivementControllerAction.IsDiedFromFallingEvent) ||
					(currentEvent == AchivementControllerAction.IsDiedFromFallingHighestPlaceEvent)
					) {
					Debug.Log ("AchivementController.CheckAchivements.Perform: " + achivement.ToString ());
					// Compares the last five names in LevelsFailed with the last five in
					// LevelsFailedFromFall. Any other kind of death among the last five shifts
					// LevelsFailed, so the names usually stop matching unless the levels repeat.
					if ((LevelsFailed.Count >= 5) && (LevelsFailedFromFall.Count >= 5)) {
						string LevelsFailed1 = LevelsFailed.GetRange (LevelsFailed.Count - 5, 1) [0].SenderActionObject;
						string LevelsFailed2 = LevelsFailed.GetRange (LevelsFailed.Count - 4, 1) [0].SenderActionObject;
						string LevelsFailed3 = LevelsFailed.GetRange (LevelsFailed.Count - 3, 1) [0].SenderActionObject;
						string LevelsFailed4 = LevelsFailed.GetRange (LevelsFailed.Count - 2, 1) [0].SenderActionObject;
						string LevelsFailed5 = LevelsFailed.GetRange (LevelsFailed.Count - 1, 1) [0].SenderActionObject;
						
						string LevelsFailedFromFall1 = LevelsFailedFromFall.GetRange (LevelsFailedFromFall.Count - 5, 1) [0].SenderActionObject;
						string LevelsFailedFromFall2 = LevelsFailedFromFall.GetRange (LevelsFailedFromFall.Count - 4, 1) [0].SenderActionObject;
						string LevelsFailedFromFall3 = LevelsFailedFromFall.GetRange (LevelsFailedFromFall.Count - 3, 1) [0].SenderActionObject;
						string LevelsFailedFromFall4 = LevelsFailedFromFall.GetRange (LevelsFailedFromFall.Count - 2, 1) [0].SenderActionObject;
						string LevelsFailedFromFall5 = LevelsFailedFromFall.GetRange (LevelsFailedFromFall.Count - 1, 1) [0].SenderActionObject;

						if ((LevelsFailedFromFall5 == LevelsFailed5) && (LevelsFailedFromFall4 == LevelsFailed4) && (LevelsFailedFromFall3 == LevelsFailed3) && (LevelsFailedFromFall2 == LevelsFailed2) && (LevelsFailedFromFall1 == LevelsFailed1)) {
							achivement.CurrentValue = achivement.NeededValue;
							achivement.IsUnlocked = true;
							achivement.Save();
							PublishAchivement (achivement);
						}
					}
				}
			}
			
			if (
				(achivement.AchivementType == AchievementType.TooHot) &&
				(currentEvent == AchivementControllerAction.IsDiedFromLavaEvent)
				) {
				// Same rule as TooHigh for lava deaths.
				if ((LevelsFailed.Count >= 5) && (LevelsFailedFromLava.Count >= 5)) {
					// Reads the fifth-from-last to last entries; the count guard above makes Count
					// - 5 at least 0.
					string LevelsFailed1 = LevelsFailed.GetRange (LevelsFailed.Count - 5, 1) [0].SenderActionObject;
					string LevelsFailed2 = LevelsFailed.GetRange (LevelsFailed.Count - 4, 1) [0].SenderActionObject;
					string LevelsFailed3 = LevelsFailed.GetRange (LevelsFailed.Count - 3, 1) [0].SenderActionObject;
					string LevelsFailed4 = LevelsFailed.GetRange (LevelsFailed.Count - 2, 1) [0].SenderActionObject;
					string LevelsFailed5 = LevelsFailed.GetRange (LevelsFailed.Count - 1, 1) [0].SenderActionObject;

					string LevelsFailedFromLava1 = LevelsFailedFromLava.GetRange (LevelsFailedFromLava.Count - 5, 1) [0].SenderActionObject;
					string LevelsFailedFromLava2 = LevelsFailedFromLava.GetRange (LevelsFailedFromLava.Count - 4, 1) [0].SenderActionObject;
					string LevelsFailedFromLava3 = LevelsFailedFromLava.GetRange (LevelsFailedFromLava.Count - 3, 1) [0].SenderActionObject;
					string LevelsFailedFromLava4 = LevelsFailedFromLava.GetRange (LevelsFailedFromLava.Count - 2, 1) [0].SenderActionObject;
					string LevelsFailedFromLava5 = LevelsFailedFromLava.GetRange (LevelsFailedFromLava.Count - 1, 1) [0].SenderActionObject;

					if ((LevelsFailedFromLava5 == LevelsFailed5) && (LevelsFailedFromLava4 == LevelsFailed4) && (LevelsFailedFromLava3 == LevelsFailed3) && (LevelsFailedFromLava2 == LevelsFailed2) && (LevelsFailedFromLava1 == LevelsFailed1)) {
						achivement.CurrentValue = achivement.NeededValue;
						achivement.IsUnlocked = true;
						achivement.Save();
						PublishAchivement (achivement);
					}
				}
			}
			
			// Tested only on chest events, so a level with no chests never reaches equality here.
			if (
				(achivement.AchivementType == AchievementType.TreasureHunter) &&
				(currentEvent == AchivementControllerAction.IsChestFoundEvent) &&
				(ChestsFound.Count == AllChests.Count)
				) {
				achivement.CurrentValue = achivement.NeededValue;
				achivement.IsUnlocked = true;
				achivement.Save();
				PublishAchivement (achivement);
			}
		}
	}
	
	/// <summary>
	/// Calls Reset on the five per-level achievement types that are still locked. It runs after the
	/// checks, so the counts of a finished or failed level do not carry into the next one.
	/// </summary>
	void ResetOneLevelAchivements ()
	{
		foreach (Achievement achivement in m_AllAchievements) {
			if (achivement.IsUnlocked) {
				continue;
			}
			if (
				(achivement.AchivementType == AchievementType.ActionManJunior) ||
				(achivement.AchivementType == AchievementType.ActionMan) ||
				(achivement.AchivementType == AchievementType.FastActionMan) ||
				(achivement.AchivementType == AchievementType.TooFast) ||
				(achivement.AchivementType == AchievementType.BunnyHop)
			) {
				achivement.Reset ();
			}
		}
	}

	/// <summary>
	/// Rebuilds the full list, including achievements that were unlocked, then zeroes and saves
	/// each one, so all of them are checked again afterwards.
	/// </summary>
	public void DebugResetAchievements ()
	{
		//cleanup the list;
		m_AllAchievements.Clear ();
		
		Achievement achivement;
		
		//add default achivements to list
		achivement = new Achievement (AchievementType.ActionMan);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.ActionManJunior);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.BigFan);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.BunnyHop);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.Climber);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.DesperateFun);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.FlyWithoutParachute);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.HardToClimb);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.HotCuriosity);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.HowToJump);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.HowToShot);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.Immortality);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.Lonely);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.MultiPlayer);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.NeverMind);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.TooFast);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.TooHigh);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.TooHot);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.TreasureHunter);
		m_AllAchievements.Add (achivement);
		
		achivement = new Achievement (AchievementType.FastActionMan);
		m_AllAchievements.Add (achivement);

		//now cleanup the local storage
		foreach (Achievement item in m_AllAchievements) {
			item.IsUnlocked = false;
			item.CurrentValue = 0;
			item.Save();
		}
	}
	
	/// <summary>
	/// Sends the achievement ID on to GoogleGamesController, which logs a warning and drops the
	/// call when no activity has been set.
	/// </summary>
	void PublishAchivement (Achievement achivement)
	{
		Debug.Log ("Achivement Unlocked: " + achivement.AchievementID);
		GoogleGamesController.Instance.UnlockAchivement (achivement.AchievementID);
	}
}
