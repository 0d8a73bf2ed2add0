/*
 * Runs one gameplay scene. Start clears the per-level flags in GameConstants and sets up ads,
 * orientation and analytics. UI buttons call the public methods to drive, brake, pause, work tools
 * and change scenes, and Update polls GameConstants every frame to scroll track textures, show
 * each level's progress count, and turn isLevelFail or isLevelComplete into GameOver or
 * LevelComplete. Those two methods stop time, show their panel and set oneTimeCheck, after which
 * Update raises no further result in this scene. LevelComplete also advances and unlocks the level
 * through nextLevel, and restartGame undoes that advance when the level is replayed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GamePlayManager : MonoBehaviour
{
    public GameObject player;
    public GameObject heli;
    public GameObject excavator;
    public GameObject mainCam;
    public GameObject finalCam;
    public GameObject heliCam;
    public GameObject mainCanvas;
    public GameObject carControls;
    public GameObject heliControls;
    public GameObject pausePanel;
    public GameObject levelFailPanel;
    public GameObject levelCompletePanel;
    public GameObject confirmPanel;
    public GameObject rateUsPanel;
    public GameObject unlockPanel;
    public LevelManager lm;
    public CraneAnimations ca;
    public Timer time;
    public DialogScript dialogScript;
    public Text rewardText;
    public GameObject nextBtn;

    public GameObject[] arrow;
    public Slider bodySlider;
    public Slider handSlider;
    public Slider toolSlider;
    public Slider scoopSlider;
    public GameObject bodyJoyStick;
    public GameObject handJoyStick;
    public GameObject radialProgressBar;
    public GameObject loadingBar;
    public GameObject tutorial;
    public GameObject changeControlsBtn;
    public Sprite steeringBtn;
    public Sprite ButtonBtn;

    public GameObject handBrakeBtn;
    public Sprite brakeOnBtn;
    public Sprite brakeOffBtn;
    public GameObject countBar;
    public Text countText;

    public AudioSource BtnSound;
    public AudioSource crashSound;
    public AudioSource cutterSound;
    public AudioSource drillSound;
    public AudioSource typeWriterSound;
    public AudioListener listener;

    /// <summary>
    /// Set false by pauseGame and by toggleConfirmPanel(true), and true by resumeGame; nothing in
    /// this class reads it.
    /// </summary>
    public bool updateCheck = true;

    /// <summary>
    /// Set by GameOver and LevelComplete. Once true, Update raises neither result again until the
    /// scene reloads.
    /// </summary>
    private bool oneTimeCheck = false;
    private bool twoTimeCheck = false;
    private bool adCheck = false;
    public bool reverseCheck = false;
    public int startCount = 1;
    public int camCount = 1;
    public float scrollSpeed = 0.5f;
    /// <summary>
    /// True means button steering is selected. It starts false without touching RCC_Settings, so
    /// the first changeControls call turns the steering wheel off whatever its earlier setting was.
    /// </summary>
    private bool steeringCheck = false;
    private bool handBrakeCheck = false;

    private RewardedVideo rewardBasedVideoAd;
    void Start()
    {
        // These fields are static, so without this reset a reload or a new level would inherit the
        // previous level's flags and counters.
        GameConstants.isLevelComplete = false;
        GameConstants.isLevelFail = false;
        GameConstants.firstObjectiveCleared = false;
        GameConstants.secondObjectiveCleared = false;
        GameConstants.thirdObjectiveCleared = false;
        GameConstants.isAlert = false;
        GameConstants.enemyDeadCount = 0;
        GameConstants.hitCount = 0;
        GameConstants.lastEnemyCheck = false;
        GameConstants.isTruckActive = false;
        GameConstants.cutterCheck = false;
        GameConstants.drillerCheck = false;
        GameConstants.basketCheck = false;
        GameConstants.scoopFullCheck = false;
		GameConstants.parkingCount = 0;

		if (GameConstants.activeLevel == 9) {
			nextBtn.SetActive (false);
		}
       
		rewardBasedVideoAd = FindObjectOfType<RewardedVideo>();
		Invoke ("RequestRewardedVideo", 1f);
        // Time.timeScale is global and survives scene loads. Pause, fail and complete all set it
        // to 0, so it is restored here.
        Time.timeScale = 1;


		// GetInt returns 0 for a missing key, so the tutorial shows until the key has been set to
		// 1.
		if (PlayerPrefs.GetInt (GameConstants.tutorial) == 1) {
			tutorial.SetActive (false);
		}



		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Advertisement.Initialize (GameConstants.UnityAndroidAdID);
        
        Analytics.LogScreen("GamePlay:" + GameConstants.activeLevel);
        Analytics.LogLevelStart (GameConstants.activeLevel);

    }
    /// <summary>
    /// Only for characters 4, 11 and 12. offsetUpCheck = 1 tells Update to scroll the tracks one
    /// way. Letting go makes the body kinematic, which stops the vehicle.
    /// </summary>
    public void offsetUp(bool val)
    {
        if(GameConstants.activeCharacter==4 || GameConstants.activeCharacter==11 || GameConstants.activeCharacter==12)
        {
            if (val)
            {
                GameConstants.offsetUpCheck = 1;
                for(int i=0; i < ca.roadDestroyertyres.Length; i++)
                {
                    ca.roadDestroyertyres[i].GetComponent<AutoMoveAndRotate>().enabled = true;
                }
                for (int i = 0; i < ca.rollerTyres.Length; i++)
                {
                    ca.rollerTyres[i].GetComponent<AutoMoveAndRotate>().enabled = true;
                }
                // offsetUp and offsetDon switch the same tyre components and Rigidbody. Releasing
                // either button therefore disables the tyres and freezes the body even while the
                // other button is held. Character 4 gets only this part, because track scrolling
                // in Update is limited to characters 11 and 12.
                player.GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                GameConstants.offsetUpCheck = 0;
                for (int i = 0; i < ca.roadDestroyertyres.Length; i++)
                {
                    ca.roadDestroyertyres[i].GetComponent<AutoMoveAndRotate>().enabled = false;
                }
                for (int i = 0; i < ca.rollerTyres.Length; i++)
                {
                    ca.rollerTyres[i].GetComponent<AutoMoveAndRotate>().enabled = false;
                }
                player.GetComponent<Rigidbody>().isKinematic = true;
            }     
        } 
    }

    /// <summary>
    /// Mirror of offsetUp, using offsetDownCheck for the opposite scroll direction.
    /// </summary>
    public void offsetDon(bool val)
    {
        if (GameConstants.activeCharacter == 4 || GameConstants.activeCharacter == 11 || GameConstants.activeCharacter == 12)
        {
            if (val)
            {
                GameConstants.offsetDownCheck = 1;
                for (int i = 0; i < ca.roadDestroyertyres.Length; i++)
                {
                    ca.roadDestroyertyres[i].GetComponent<AutoMoveAndRotate>().enabled = true;
                }
                for (int i = 0; i < ca.rollerTyres.Length; i++)
                {
                    ca.rollerTyres[i].GetComponent<AutoMoveAndRotate>().enabled = true;
                }
               
                player.GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                GameConstants.offsetDownCheck = 0;
                for (int i = 0; i < ca.roadDestroyertyres.Length; i++)
                {
                    ca.roadDestroyertyres[i].GetComponent<AutoMoveAndRotate>().enabled = false;
                }
                for (int i = 0; i < ca.rollerTyres.Length; i++)
                {
                    ca.rollerTyres[i].GetComponent<AutoMoveAndRotate>().enabled = false;
                }             
                player.GetComponent<Rigidbody>().isKinematic = true;
            }

        }
    }
    public void resetCar()
    {
        // Keeps the heading (y), zeroes pitch and roll, and lifts the car 3 units so it drops back
        // upright.
        player.transform.rotation = Quaternion.Euler (0, player.transform.eulerAngles.y, 0);
        player.transform.position = new Vector3 (player.transform.position.x,player.transform.position.y+3,player.transform.position.z);
    }
    public void toggleHandBrake()
    {
        if (!handBrakeCheck)
        {
            // isKinematic is shared with pauseGame, resumeGame and the offset buttons. resumeGame
            // makes the body dynamic again even while handBrakeCheck still reads braked.
            player.GetComponent<Rigidbody>().isKinematic = true;
            handBrakeCheck = true;
            handBrakeBtn.GetComponent<Image>().sprite = brakeOnBtn;

        }
        else
        {
            player.GetComponent<Rigidbody>().isKinematic = false;
            handBrakeCheck = false;
            handBrakeBtn.GetComponent<Image>().sprite = brakeOffBtn;
        }
    }
    /// <summary>
    /// The cutter and driller buttons: while a tool is on, a stone held in a tool fills the bar.
    /// </summary>
    public void toggleCutter(bool val)
    {
        GameConstants.cutterCheck = val;
        if (val) cutterSound.Play(); else cutterSound.Stop();
    }
    public void toggleDriller(bool val)
    {
        GameConstants.drillerCheck = val;
        if (val) drillSound.Play(); else drillSound.Stop();
    }
    public void changeControls()
    {
        if (steeringCheck)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
            steeringCheck = false;
            changeControlsBtn.GetComponent<Image>().sprite = ButtonBtn;
        }
        else
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            steeringCheck = true;
            changeControlsBtn.GetComponent<Image>().sprite = steeringBtn;
        }
    }
	public void toVehicleSelection()
	{
		// Shows the loaded interstitial, then starts loading the next one before leaving the
		// scene.
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		SceneManager.LoadScene ("CharacterSelection");
	}
    void OnApplicationQuit()
    {
        logGameTime();
        PlayerPrefs.Save();
    }
    public void logGameTime()
    {
        // Time.time is scaled game time since startup in seconds, so time spent at timeScale 0 is
        // not counted. Only the highest matching bucket is logged. For example, 250 s gives 4.17
        // min, which logs GreaterThanFour; at exactly 0 nothing is logged.
        float minPlayed = Time.time/60;
        print ("min: " + minPlayed);
        if (minPlayed > 5) {
            Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanFive",minPlayed );
        }else if (minPlayed > 4)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanFour", minPlayed);
        }
        else if (minPlayed > 3)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanThree", minPlayed);
        }
        else if (minPlayed > 2)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanTwo", minPlayed);
        }
        else if (minPlayed > 1)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanOne", minPlayed);
        }
        else if (minPlayed > 0)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanZero", minPlayed);
        }
        
    }

    private void RequestRewardedVideo()
	{
		rewardBasedVideoAd.RequestRewardBasedVideo ();
    }

	public void showAdmobRewardedVideo()
	{
		rewardBasedVideoAd.showAdmobRewardedVideo ();
	}
    void Awake()
    {
        // Expects an object tagged Music with an AudioSource to exist in the scene.
        GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().volume = 0.3f;
    }

    void Update()
    {
        // The offset comes from absolute time, not an accumulated value. With scrollSpeed 0.5 at
        // 10 s it is 5, so the up branch writes -4.99 and the down branch writes 5.01. Switching
        // direction therefore jumps the texture instead of reversing from where it stood. If both
        // checks are 1, the down branch wins because it is written last.
        float offset = scrollSpeed * Time.time;

        if (GameConstants.activeCharacter == 11 || GameConstants.activeCharacter == 12) {
            if (GameConstants.offsetUpCheck == 1) {
                ca.roadDestroyerTracks [0].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 (-(offset - 0.01f), 0);
                ca.roadDestroyerTracks [1].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 (-(offset - 0.01f), 0);
                ca.roadCreatorTracks [0].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 (-(offset - 0.01f), 0);
                ca.roadCreatorTracks [1].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 (-(offset - 0.01f), 0);
            }
            if (GameConstants.offsetDownCheck == 1) {
                ca.roadDestroyerTracks [0].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 ((offset + 0.01f), 0);
                ca.roadDestroyerTracks [1].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 ((offset + 0.01f), 0);
                ca.roadCreatorTracks [0].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 ((offset + 0.01f), 0);
                ca.roadCreatorTracks [1].GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 ((offset + 0.01f), 0);
            }
        }
        

        // Levels 1, 4 and 6 complete when the count reaches or passes the target, while level 5
        // completes only at exactly 12. Levels 3 and 7 only show the count here.
        if (GameConstants.activeLevel == 1 && !GameConstants.isLevelComplete) {
            // The text is refreshed every frame until the level is complete and then keeps its
            // last value.
            countText.text = GameConstants.parkingCount + " / 15";
            if (GameConstants.parkingCount >= 15 && !oneTimeCheck) {
                LevelComplete ();
            }
        }
        if (GameConstants.activeLevel == 3 && !GameConstants.isLevelComplete) {
            countText.text = GameConstants.parkingCount + " / 15";
            
        }
        if (GameConstants.activeLevel == 4 && !GameConstants.isLevelComplete) {
            countText.text = GameConstants.parkingCount + " / 60";
            if (GameConstants.parkingCount >= 60 && !oneTimeCheck) {
                LevelComplete();
            }
        }
        if (GameConstants.activeLevel == 5 && !GameConstants.isLevelComplete)
        {
            countText.text = GameConstants.parkingCount + " / 12";
            if (GameConstants.parkingCount == 12 && !oneTimeCheck)
            {
                LevelComplete();
            }
        }
        if (GameConstants.activeLevel == 6 && !GameConstants.isLevelComplete)
        {
            countText.text = GameConstants.parkingCount + " / 15";
            if (GameConstants.parkingCount >= 15 && !oneTimeCheck)
            {
                LevelComplete();
            }
        }
        if (GameConstants.activeLevel == 7 && !GameConstants.isLevelComplete)
        {
            countText.text = GameConstants.parkingCount + " / 15";
        }
        // Turns fail or complete flags set by other scripts into a panel. GameOver and LevelComplete
        // run only while their flag is clear, and set oneTimeCheck, which limits this to once per
        // scene.
        if (GameConstants.isLevelFail && !oneTimeCheck) {
            GameConstants.isLevelFail = false;
            GameOver ();
        }
        if (GameConstants.isLevelComplete && !oneTimeCheck) {
            GameConstants.isLevelComplete = false;
            LevelComplete ();
        }
    }
    public void ShowRewardedAd()
	{
		BtnSound.Play ();
		// Uses the Unity Ads placement "rewardedVideo"; the result arrives later in
		// HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }else 
        {
            rewardText.text = "No Reward At the Moment";
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Analytics.LogEvent ("RewardedVideo", "UnitySkipLevel", GameConstants.activeLevel);
				// A fully watched ad skips the level. nextLevel advances activeLevel and raises
				// the unlocked level if needed, then the level selection scene loads.
				nextLevel ();
				gotoLevelSelection ();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
        }
    }

    public void pauseGame() {

        // timeScale 0 stops physics, scaled time and Invoke timers. Disabling the listener mutes
        // what the player hears.
        player.GetComponent<Rigidbody>().isKinematic = true;
        GameConstants.pauseCheck = true;
        listener.enabled = false;
        BtnSound.Play ();
        Time.timeScale = 0;
        updateCheck = false;
        pausePanel.SetActive (true);
    } 
    public void resumeGame() {
        player.GetComponent<Rigidbody>().isKinematic = false;
        // Invoke runs on scaled time, and timeScale is back to 1 by the end of this call.
        // pauseCheck therefore stays true for about 0.4 s after resuming.
        Invoke("clearPauseCheck",0.4f);
        listener.enabled = true;
        BtnSound.Play ();
        Time.timeScale = 1;
        updateCheck = true;
        pausePanel.SetActive (false);
    }
    public void clearPauseCheck(){
		GameConstants.pauseCheck = false;
    	
    }
    public void toMainMenuWithAd()
    {
        BtnSound.Play();
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
        // timeScale is global and carries into the loaded scene, so it is reset before loading.
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    public void restartGameWithAd()
    {
        BtnSound.Play();
        // Reloads the current scene by name. Unlike restartGame, this leaves activeLevel as it is.
        Time.timeScale = 1;
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void toMainMenu()
    {
        BtnSound.Play();
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    public void restartGame()
    {
        BtnSound.Play();
        Time.timeScale = 1;
        // LevelComplete has already run nextLevel, so this decrement reloads the level just
        // finished. Completing level 3 leaves activeLevel at 4, and this brings it back to 3.
        if (GameConstants.isLevelComplete)
        {
            GameConstants.activeLevel--;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void nextLevel()
    {
        // Unlocking happens only from the highest unlocked level. With 3 unlocked, finishing level
        // 3 sets activeLevel to 4 and saves 4. Finishing level 1 sets activeLevel to 2 and leaves
        // 3 saved. A missing key reads as 0, so any level then saves.
        if (GameConstants.activeLevel >= PlayerPrefs.GetInt(GameConstants.unlockedLevels, 0)) { //unlock 
            GameConstants.activeLevel++;
            int temp = GameConstants.activeLevel;
            print ("temp: " + temp);
            PlayerPrefs.SetInt (GameConstants.unlockedLevels, temp);
            PlayerPrefs.Save ();
        } else {
            GameConstants.activeLevel++;
        }
    }
    public void gotoLevelSelection()
    {
        BtnSound.Play();
        Application.LoadLevel("LevelSelection");
       
    }

    public void toggleRatePanel(bool val)
    {
        if (val)
        {
            // Every fourth call with true reaches this branch: counts 0, 1 and 2 are incremented,
            // and at 3 the panel may open and the count resets to 0. The reset happens even when
            // the player has already rated and the panel stays hidden.
            if (GameConstants.rateUsCount == 3)
            {
                if (PlayerPrefs.GetInt(GameConstants.rateUs) != 1)
                {
                    rateUsPanel.SetActive(true);
                }
                GameConstants.rateUsCount = 0;
            }
            else
            {
                GameConstants.rateUsCount++;
            }
        }
        else
        {
            rateUsPanel.SetActive(false);
        }
    }
    public void toggleConfirmPanel(bool val)
    {
        if (val)
        {
            levelFailPanel.SetActive(false);
            confirmPanel.SetActive(true);
            updateCheck = false;
        }
        else
        {
            confirmPanel.SetActive(false);
            levelFailPanel.SetActive(true);
        }
    }
	public void toggleUnlockPanel(bool val)
	{
		if (val)
		{
			unlockPanel.SetActive(true);
		}
		else
		{
			unlockPanel.SetActive(false);
		}
	}

    public void toggleComplatePanel(bool val)
    {
        if (val)
        {
            levelCompletePanel.SetActive(true);
        }
        else
        {
            // LevelComplete sets timeScale to 0, so hiding the panel restores it.
            Time.timeScale = 1;
            levelCompletePanel.SetActive(false);
        }

    }

    public void GameOver()
    {
        // A direct call is gated only by isLevelFail; oneTimeCheck gates only the calls made from
        // Update.
        adCheck = true;
        if (!GameConstants.isLevelFail)
        {
            listener.enabled = false;
            Analytics.LogLevelFail (GameConstants.activeLevel);
            levelFailPanel.SetActive(true);
            Time.timeScale = 0;
            Debug.Log("Game Over");
            TsAdsManager.ShowUnityAd();

            GameConstants.isLevelFail = true;
            oneTimeCheck = true;
        }
    }
    public void LevelComplete()
    {
        // nextLevel runs while the panel is shown, so from here on activeLevel already names the
        // following level.
        if (!GameConstants.isLevelComplete) {
            listener.enabled = false;
            Analytics.LogLevelComplete (GameConstants.activeLevel);
            levelCompletePanel.SetActive (true);
            nextLevel ();
            toggleRatePanel (true);
            Debug.Log ("Level Complete");
            TsAdsManager.ShowChartboost ();

            Time.timeScale = 0;
          

            GameConstants.isLevelComplete = true;
            oneTimeCheck = true;
        }
    }

    public void RateUs()
    {
        BtnSound.Play ();
        Application.OpenURL(GameConstants.rateUsLink);
        // Storing 1 under the rateUs key stops toggleRatePanel from opening the panel again.
        PlayerPrefs.SetInt(GameConstants.rateUs, 1);
        PlayerPrefs.Save();
        toggleRatePanel(false);
    }

    public void fadeIn(float time)
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", time));
        // fadeOut is scheduled 2 s after the start regardless of time. For a time above 2, the
        // fade back begins before the fade in ends.
        Invoke("fadeOut", 2.0f);
    }
    public void fadeOut()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 0.0f, "time", 0.8));
    }

}
