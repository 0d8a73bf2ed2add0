/*
 * Holds the game's shared mutable state as static fields, which keep their values across scene
 * loads for as long as the app runs. It also holds PlayerPrefs key names and ad and store
 * identifiers. GamePlayManager.Start resets the per-level flags, other scripts set them during
 * play, and GamePlayManager.Update turns the fail and complete flags into panels.
 */
using UnityEngine;

public static class GameConstants
{
    /// <summary>
    /// Level numbers count from 1, and GamePlayManager.nextLevel increments this when a level is
    /// completed.
    /// </summary>
    public static int activeLevel = 1;
    public static int activeCharacter = 1;
    /// <summary>
    /// Per-level progress count, compared every frame with each level's target in
    /// GamePlayManager.Update.
    /// </summary>
    public static int parkingCount = 0;
    public static int offsetUpCheck = 0;
    /// <summary>
    /// Cycles through 0..3 in toggleRatePanel; because it is static, it keeps counting across
    /// scenes.
    /// </summary>
    public static int rateUsCount = 0;
    public static int toggleAdCheck = 1;
    public static int hitCount=0;
    public static int privacyCount=0;
    public static string unlockedLevels = "unlockedLevels";
    public static string rateUs = "rateUs";
    public static string tutorial = "tutorial";
    public static string car1 = "car1";
    public static string car2 = "car2";
    public static string car3 = "car3";
    public static string privacy = "Privacy";
    public static string removeAds = "removeAds";
    public static string startCheck = "startCheck";
    public static string AdmobRewardedVideoID = "ca-app-pub-0000000000000000/0000000000";
    public static string AdmobIOSRewardedVideoID = "ca-app-pub-0000000000000000/0000000000";
    public static string UnityAndroidAdID = "UNITY_ANDROID_GAME_ID";
    public static string UnityIOSAdID = "UNITY_IOS_GAME_ID";
    public static string packageName = "com.example.city.road.construction.simulator.real.builder";
    public static string marketingPackageName = "com.example.driving.academy.parking.simulator";
    public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
    /// <summary>
    /// Static initializers run in textual order, so packageName must stay declared above the two
    /// links built from it.
    /// </summary>
    public static string rateUsLink = "https://play.google.com/store/apps/details?id=" + packageName;
    public static string marketingLink = "https://play.google.com/store/apps/details?id=" + marketingPackageName;
    public static bool isLevelComplete = false;
    public static bool isLevelFail = false;
   
    public static int enemyDeadCount = 0;
    public static int sandCount = 0;
    public static int offsetDownCheck = 0;

    public static bool isAlert = false;
    public static bool isTruckActive = false;
    public static bool firstObjectiveCleared = false;
    public static bool secondObjectiveCleared = false;
    public static bool thirdObjectiveCleared = false;

    public static bool pauseCheck = false;
    public static bool lastEnemyCheck = false;
    /// <summary>
    /// While true, ExcavatorScript.Update moves no parts.
    /// </summary>
    public static bool entryCheck = false;

    public static bool cutterCheck = false;
    public static bool drillerCheck = false;
    public static bool scoopFullCheck = false;
    public static bool basketCheck = false;
    public static bool policyPanelOn=false;

    public static int[] riderCount = new int[] { 20, 1, 2, 8, 2,2,3,2,3,2,3,1,4,5,5};
}
