/*
 * Runs the level-select screen. It hides the lock icon of each level below the saved unlocked
 * count, pages through three groups of level buttons, records the chosen level in
 * GameConstants.activeLevel and loads the GamePlay scene. selectLevel checks a level against the
 * same PlayerPrefs count through checkIfLocked, which shows the lock panel for a locked level.
 * Store purchases come back through onSuccess, which writes the unlock and ad keys to PlayerPrefs
 * and refreshes the lock icons. Escape goes back to vehicle selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public AudioSource btnSound;
    /// <summary>
    /// Lock icons in level order; icon i is hidden when i is less than the unlocked count.
    /// </summary>
    public GameObject[] locks;
    public GameObject firstLevels;
    public GameObject secondLevels;
    public GameObject thirdLevels;
    public GameObject levelLockedPanel;
    public GameObject storePanel;
    public GameObject loading;
    public Slider loadingSlider;
    public GameObject selectBtn;
    public Text objText;
    public string[] objectives;
    /// <summary>
    /// The page of level buttons currently shown, kept in the range 1 to 3 by nextLevels and
    /// prevLevel.
    /// </summary>
    private int activeLevelScreen = 1;
    /// <summary>
    /// Set once any level button is pressed on this screen; toGamePlay checks it to decide whether
    /// to fall back to level 1.
    /// </summary>
    private bool btnPressed;
    private AsyncOperation async;

    /// <summary>
    /// Restores normal time flow with timeScale 1 and hides the select button until checkIfLocked
    /// accepts a level.
    /// </summary>
    private void Start()
    {
        checkLevelsAreLocked();
        Time.timeScale = 1;
        selectBtn.SetActive(false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;


        Analytics.LogScreen("LevelSelection");
    }

    /// <summary>
    /// Runs the background load as a coroutine; unlike toGamePlay, it does not touch activeLevel.
    /// </summary>
    public void startLoading()
    {
        StartCoroutine(loadingScreen());
    }

    /// <summary>
    /// Loads GamePlay in the background with activation held back. Unity reports progress 0.9 when
    /// loading has finished but activation is waiting, so at that point the slider is filled and
    /// activation is allowed. isDone then becomes true and the loop ends. Yielding null each frame
    /// lets the slider update while the load runs.
    /// </summary>
    public IEnumerator loadingScreen()
    {
        loading.SetActive(true);
        async = SceneManager.LoadSceneAsync("GamePlay");
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            loadingSlider.value = async.progress;
            Debug.Log("progress: " + async.progress);
            if (async.progress == 0.9f)
            {
                loadingSlider.value = 1;

                Debug.Log("progress: complete");
                async.allowSceneActivation = true;

				} 
			yield return null;
		} 
	}

    /// <summary>
    /// With an unlocked count of 3, icons 0, 1 and 2 are hidden and the rest are left alone. No
    /// icon is ever re-enabled here. A missing key counts as 1, so only the first icon is hidden.
    /// </summary>
    public void checkLevelsAreLocked()
    {

        for (int i = 0; i < locks.Length; i++)
        {
            Debug.Log("i: " + i);
            if (i < PlayerPrefs.GetInt(GameConstants.unlockedLevels, 1))
            {
                locks[i].SetActive(false);
            }
            else
            {
            }
        }
    }

    void Update()
    {
        if(Input.GetKeyUp("escape"))
        {
            toVehicleSelection();
        }
    }

    public void toggleLockPanel(bool val)
    {
        if (val)
        {
            levelLockedPanel.SetActive(true);
        } else
        {
            levelLockedPanel.SetActive(false);
        }  
    }

    public void toggleStorePanel(bool val)
    {
        if (val)
        {
            storePanel.SetActive(true);
        }
        else
        {
            storePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Moves forward one page and wraps from 3 back to 1, then shows only that page's group; from
    /// page 3, the next press shows firstLevels.
    /// </summary>
    public void nextLevels()
    {
        btnSound.Play();
        activeLevelScreen++;
        if (activeLevelScreen > 3)
        {
            activeLevelScreen = 1;
        }
        switch (activeLevelScreen)
        {
            case 1:
                Debug.Log("next 1");
                firstLevels.SetActive(true);
                secondLevels.SetActive(false);
                thirdLevels.SetActive(false);
                break;
            case 2:
                Debug.Log("next 1");
                firstLevels.SetActive(false);
                secondLevels.SetActive(true);
                thirdLevels.SetActive(false);
                break;
            case 3:
                Debug.Log("next 1");
                firstLevels.SetActive(false);
                secondLevels.SetActive(false);
                thirdLevels.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves back one page and wraps from 1 to 3, showing only that page's group.
    /// </summary>
    public void prevLevel()
    {
        btnSound.Play();
        activeLevelScreen--;
        if (activeLevelScreen == 0)
        {
            activeLevelScreen = 3;
        }
        switch (activeLevelScreen)
        {
            case 1:
                Debug.Log("next 1");
                firstLevels.SetActive(true);
                secondLevels.SetActive(false);
                thirdLevels.SetActive(false);
                break;
            case 2:
                Debug.Log("next 1");
                firstLevels.SetActive(false);
                secondLevels.SetActive(true);
                thirdLevels.SetActive(false);
                break;
            case 3:
                Debug.Log("next 1");
                firstLevels.SetActive(false);
                secondLevels.SetActive(false);
                thirdLevels.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// If no level button was pressed, level 1 is forced. Otherwise activeLevel keeps its current
    /// value, because selectLevel writes it only for an unlocked level. The scene loads
    /// synchronously, without the progress slider.
    /// </summary>
    public void toGamePlay()
    {
        btnSound.Play();
        loading.SetActive(true);
        if (!btnPressed)
            GameConstants.activeLevel = 1;
        Application.LoadLevel("GamePlay");

    }
    public void toVehicleSelection()
    {
        btnSound.Play();
        Application.LoadLevel("VehicleSelection");
    }
    public void toMainMenu()
    {
        btnSound.Play();
        loading.SetActive(true);
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Returns true when the level is playable and false when it is locked. Levels start at 1, so
    /// with a count of 5, levels 1 to 5 pass, while level 6 opens the lock panel, hides the select
    /// button and returns false.
    /// </summary>
    public bool checkIfLocked(int leveltoCheck)
    {
        if (leveltoCheck > PlayerPrefs.GetInt(GameConstants.unlockedLevels, 1))
        {
            toggleLockPanel(true);
            selectBtn.SetActive(false);
            return false;
        }
        selectBtn.SetActive(true);
        return true;
    }

    /// <summary>
    /// Marks a button press even when the level is locked, so toGamePlay will no longer fall back
    /// to level 1.
    /// </summary>
    public void selectLevel(int num)
    {
        btnSound.Play();
        btnPressed = true;
        if (checkIfLocked(num))
        {
            GameConstants.activeLevel = num;
        }

    }

    /// <summary>
    /// Handles a completed store purchase by its product id. Level unlocks store 60 as the unlocked
    /// count and refresh the lock icons. Ad removal stores 1 under removeAds and calls
    /// TsAdsManager.HideAdmob. Each branch saves PlayerPrefs before closing the panels.
    /// </summary>
    public void onSuccess(Sdkbox.Product product)
    {
        Debug.Log("onSuccess: " + product.name);
        switch (product.id)
        {

            // The test product id grants both ad removal and all level unlocks.
            case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);

                PlayerPrefs.Save();
                checkLevelsAreLocked();
                toggleStorePanel(false);
                toggleLockPanel(false);
                TsAdsManager.HideAdmob();
                Analytics.LogEvent("InAppPurchase", "testPurchased", 1f);
                break;
            case "calvavex.rcb.removeads":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();

                toggleStorePanel(false);
                toggleLockPanel(false);
                Analytics.LogEvent("InAppPurchase", "removeAds", 1f);
                break;

            // This id only saves PlayerPrefs and closes the panels; no key is written here.
            case "calvavex.rcb.unlockselection":
                PlayerPrefs.Save();
                toggleStorePanel(false);
                toggleLockPanel(false);
                Analytics.LogEvent("InAppPurchase", "UnlockSelection", 1f);
                break;
            case "calvavex.rcb.unlocklevels":
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                checkLevelsAreLocked();
                toggleStorePanel(false);
                toggleLockPanel(false);
                Analytics.LogEvent("InAppPurchase", "unlockLevels", 1f);
                break;
            case "calvavex.rcb.unlockall":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                checkLevelsAreLocked();
                toggleStorePanel(false);
                toggleLockPanel(false);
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
