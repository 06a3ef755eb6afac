/*
 * Calls ad methods on the current Android activity through JNI, but only when the game version is
 * AdVersion, TrialVersion or XMAS. Awake runs Init and then shows an interstitial at once. Both
 * show methods use the activity stored by Init, so Init must run before they are called.
 */
using UnityEngine;

public class ChartBoostAD : MonoBehaviour {
    private AndroidJavaObject activity;
    private bool alreadyInitialised;

    private void Awake() {
        if (SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.AdVersion && SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.TrialVersion && SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.XMAS)
            return;
        Init();
        ShowIntersitialAd();
    }

    public void Init() {
        // The flag is set before the lookup, so repeated calls do nothing.
        if (alreadyInitialised) return;
        alreadyInitialised = true;
        AndroidJNI.AttachCurrentThread();
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // This stays null until Init runs, and both show methods call through it.
        activity = player.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void ShowIntersitialAd() {
        if (SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.AdVersion && SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.TrialVersion && SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.XMAS)
            return;
        Debug.Log("Chartboost: Showing AD");
        activity.Call("ShowAd", new object[] { 0 });
    }

    public void ShowMoreAppsAd() {
        if (SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.AdVersion && SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.TrialVersion && SettingsManager.Instance.GetCurrentGameVersion() != GameVersion.XMAS)
            return;
        // The Java method is looked up by name on the activity at call time.
        activity.Call("ShowMoreApps", new object[] { 0 });
    }
}
