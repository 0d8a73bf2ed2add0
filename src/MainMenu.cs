/*
 * Runs the main menu. On start it makes sure an unlocked-level count exists, defaulting to 1, and
 * hides the remove-ads button when the ad flag is saved. Each button plays a click sound and then
 * loads another scene or opens a link taken from GameConstants. Escape opens the exit panel only
 * while GameConstants.policyPanelOn is true. Purchases arrive at onSuccess, which writes the same
 * PlayerPrefs keys the level screen reads and confirms with a toast.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public AudioSource btnSound;
    public GameObject exitPanel;
    public GameObject loading;
    public GameObject removeAdsBtn;
	// Use this for initialization
	void Start ()
	{
	    Time.timeScale = 1;


        // The key is seeded only when it is absent, so an existing unlocked count is kept.
        if (PlayerPrefs.HasKey(GameConstants.unlockedLevels))
        {
        }
        else
        {
            PlayerPrefs.SetInt(GameConstants.unlockedLevels, 1);
        }

           // A removeAds value of 1 means ads were bought off; any other value leaves the button
           // visible.
           if (PlayerPrefs.GetInt(GameConstants.removeAds, 0) == 1)
        {
            // remove ads btn
            removeAdsBtn.SetActive(false);
        }

        Screen.orientation = ScreenOrientation.LandscapeLeft;

        Analytics.LogScreen("MainMenu");
	}

    /// <summary>
    /// Escape is ignored until policyPanelOn is set; after that, each press shows a Chartboost ad
    /// and then the exit panel.
    /// </summary>
    void Update()
    {
        if(GameConstants.policyPanelOn)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                TsAdsManager.ShowChartboost();
                toggleExitScreen(true);
            }
        }
    }
	public void toCharacterSelection ()
	{
        btnSound.Play();
        loading.SetActive(true);
        Application.LoadLevel ("CharacterSelection");
	}
	/// <summary>
	/// Shows the AdMob interstitial and calls InitializeAdmobInterstitial before switching scenes.
	/// </summary>
	public void toLevelSelection ()
	{
        btnSound.Play();
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        Application.LoadLevel ("LevelSelection");
    
    }
    public void toVehicleSelection()
    {
        btnSound.Play();
        Application.LoadLevel ("VehicleSelection");
    }
    public void RateUs()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.rateUsLink);
    }
    public void Marketing()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.marketingLink);
    }
    public void MoreApps()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.moreAppsLink);
    }
    public void toggleExitScreen(bool val)
    {
        if (val)
        {
            exitPanel.SetActive(true);
        } else
        {
            exitPanel.SetActive(false);
        }
    }
    public void YesExit()
    {
        Application.Quit();
    }

    public void NoResumePlay()
    {
        toggleExitScreen(false);
    }

    /// <summary>
    /// Works like the level screen's handler, but instead of refreshing lock icons it hides the
    /// remove-ads button and shows a toast. The stored count of 60 is read later by the level
    /// screen.
    /// </summary>
    public void onSuccess(Sdkbox.Product product)
    {
        Debug.Log("onSuccess: " + product.name);
        switch (product.id)
        {

            case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);

                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                removeAdsBtn.SetActive(false);
                ToastMessage.showToastOnUiThread("Test Inapp Purchased");
        Analytics.LogEvent("InAppPurchase", "testPurchased", 1f);
        break;
            case "calvavex.rcb.removeads":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                Debug.Log("removeAd Complete: " );
                removeAdsBtn.SetActive(false);
                ToastMessage.showToastOnUiThread("Ads Removed");
        Analytics.LogEvent("InAppPurchase", "removeAds", 1f);
        break;

            // This id only saves PlayerPrefs and logs; no key is written here.
            case "calvavex.rcb.unlockselection":
                PlayerPrefs.Save();
              Debug.Log("unlock Slection Complete: " );

        Analytics.LogEvent("InAppPurchase", "UnlockSelection", 1f);
        break;
            case "calvavex.rcb.unlocklevels":
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();

                  Debug.Log("unlock levels Complete: " );

                ToastMessage.showToastOnUiThread("All Levels Unlocked");
        Analytics.LogEvent("InAppPurchase", "unlockLevels", 1f);
        break;
            case "calvavex.rcb.unlockall":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();

                     removeAdsBtn.SetActive(false);

                ToastMessage.showToastOnUiThread("All Levels Unlocked \nAds Removed");
        Analytics.LogEvent("InAppPurchase", "unlockAll", 1f);
        break;


            // An unrecognised id still sets the ad-removal flag.
            default:
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                Debug.Log("default removeAds");
                break;
        }
    }
}
