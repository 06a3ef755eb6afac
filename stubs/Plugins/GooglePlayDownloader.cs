// Stand-in for the Google Play expansion-file (OBB) plugin: the store and the device are not here.
// The expansion folder comes from the setting EXPANSION_FILE_PATH; FetchOBB stands in for the store's
// download and delivers nothing.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return System.Environment.GetEnvironmentVariable("EXPANSION_FILE_PATH") ?? string.Empty;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "main.*.obb");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "patch.*.obb");
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: the store is not here, nothing is fetched");
	}

	private static string FindOBB(string folder, string pattern)
	{
		if (!Directory.Exists(folder))
			return null;
		string[] files = Directory.GetFiles(folder, pattern);
		return files.Length > 0 ? files[0] : null;
	}
}
