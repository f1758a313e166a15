/*
 * Connects the game to Google Play Games through Unity's Social API and tracks whether the player
 * has visited the Facebook page and the store, saving those two flags through SaveGameManager.
 * InitManager needs SaveGameManager.instance already set, and it resets the flags before LoadGame
 * fills them. StartManager must run before any Social call so those calls reach Play Games. Score
 * and achievement reports are skipped when the user is not signed in, and the achievement and
 * leaderboard screens first try a login. The Facebook link tries the installed app before falling
 * back to the web page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System;

using Newtonsoft;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour, ISaveGameHandlers {
    public static SocialManager instance;

    [Header("Setting")]
    public int maxAttempts;
    public bool showDebug;

    /// <summary>
    /// Set only by a successful Authenticate; nothing here clears it.
    /// </summary>
    private bool _isLogined;
    public bool isLogined {
        get { return _isLogined; }
    }

    public bool visitedFB;
    public bool ratedGoogle;

    /// <summary>
    /// Set by OnApplicationFocus when another app takes focus, and read by CheckForLoseFocus.
    /// </summary>
    private bool loseFocus;

    const string storeURL = "market://details?id=com.example.game";
    const string facebookAppURL = "fb://page/000000000000000?referrer=app_link";
    const string facebookURL = "https://www.facebook.com/example.page/";

    // ***** PUBLIC METHODS ******
    public void InitManager() {
        instance = this;

        _isLogined = false;
        visitedFB = false;
        ratedGoogle = false;

        SaveGameManager.instance.RegisterSaveGameHandlers(SaveDataKeys.SocialKey, this);
    }
	
    public void StartManager() {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
                .Builder()
                .Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = showDebug;
        // Activate makes Play Games the active Social platform, so Social.localUser and the report
        // calls below go through it.
        PlayGamesPlatform.Activate();
    }

    public void LoginPlayGames(Action<bool> callback, bool checkAttempts = false) {
        // The callback gets the result whether or not login succeeded; on success, achievements
        // are rechecked and the saved high score is sent at once.
        Social.localUser.Authenticate((bool success, string error) => {
            if (success) {
                _isLogined = true;
                AchievementManager.instance.ForceRecheckAchievement();
                SubmitNewHighscore(PlayerManager.instance.highScore, "YOUR_LEADERBOARD_ID");
            }

            if (callback != null) { callback.Invoke(success); }
        });
    }

    public void SubmitNewHighscore(int highscore, string leaderboardID) {
        if (!isLogined) { return; }

        // Scores of zero or less are not sent, and the report result is ignored.
        if (highscore > 0) {
            Social.ReportScore(highscore, leaderboardID, (bool success) => { });
        }
    }

    public void ReportAchievementCompleted(string achvID) {
        if (!isLogined) { return; }
        // A progress of 100 reports the achievement as fully completed; the result is ignored.
        Social.ReportProgress(achvID, 100, (bool success) => { });
    }

    public void ShowNativeAchievement(Action failCallback) {
        if (!isLogined) {
            // When not signed in, this tries to log in first and opens the UI only on success;
            // otherwise it calls failCallback if one was given.
            LoginPlayGames((bool success) => {
                if (success) {
                    Social.ShowAchievementsUI();
                } else {
                    if (failCallback != null) { failCallback.Invoke(); }
                }

            } , false);

            return;
        }

        Social.ShowAchievementsUI();
    }

    public void ShowNativeLeaderboard(Action failCallback) {
        if (!isLogined) {
            LoginPlayGames((bool success) => {
                if (success) {
                    Social.ShowLeaderboardUI();
                } else {
                    if (failCallback != null) { failCallback.Invoke(); }
                }

            } , false);

            return;
        }

        Social.ShowLeaderboardUI();
    }

    // ***** INSTANCE METHODS ******
    public bool HaveUnvisitedSocialPlatform() {
        // True while either flag is still false.
        return !visitedFB || !ratedGoogle;
    }

    public void VisitFacebookPage() {
        // The app link is used only if the package is installed; CheckForLoseFocus then falls back
        // to the web page if the app never took focus.
        if (checkPackageAppIsPresent("com.facebook.katana")) {
            loseFocus = false;
            Application.OpenURL(facebookAppURL);
            StartCoroutine(CheckForLoseFocus());
        } else {
            Application.OpenURL(facebookURL);
        }
    }

    public void VisitPlayStore() {
        Application.OpenURL(storeURL);
    }

    IEnumerator CheckForLoseFocus() {
        // WaitForSeconds uses scaled time, so slow motion stretches this one-second wait.
        yield return new WaitForSeconds(1f);
        if (!loseFocus) {
            Application.OpenURL(facebookURL);
        }
    }

    void OnApplicationFocus(bool focus) {
        if (!focus) {
            loseFocus = true;
        }
    }

    private bool checkPackageAppIsPresent(string package) {
        // Android only: gets the PackageManager through JNI and scans the installed packages one
        // by one, returning true on the first exact name match and false after the last.
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int num = appList.Call<int>("size");

        for (int i = 0; i < num; i++) {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");

            if (packageNew.CompareTo(package) == 0) {
                return true;
            }
        }

        return false;
    }

    // Save Game
    /// ------------------------------------- | Save Game | ---------------------------------- ///
    public void OnNewGameData() {
        visitedFB = false;
        ratedGoogle = false;
    }

    public string GetSaveGameData() {
        // ratedGoogle is stored under the visitedGooglePlay field, and LoadGameData maps it back.
        return JsonConvert.SerializeObject(new SocialSaveData { visitedFB = visitedFB, visitedGooglePlay = ratedGoogle });
    }

    public void LoadGameData(int version, string loadedData) {
        // The version argument is not used; the stored fields are copied as they are.
        SocialSaveData saveData = JsonConvert.DeserializeObject<SocialSaveData>(loadedData);

        visitedFB = saveData.visitedFB;
        ratedGoogle = saveData.visitedGooglePlay;
    }
}
