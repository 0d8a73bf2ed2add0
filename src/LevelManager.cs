/*
 * Sets up the gameplay scene for the level number in GameConstants.activeLevel. For every level it
 * enables that level's root object. For levels 1 to 8 it also enables one vehicle from gpm.ca,
 * hands it to the RCC_Camera, stores it as gpm.player, shows a task dialog and sets the joysticks
 * and counter bar. When testMode is on, Awake first copies the inspector level and character into
 * GameConstants, and Start then calls loadLevel, so the override is in place before the level is
 * built. Most branches also move gpm.player to the matching startingPoints entry, and togglePlayer
 * and changeControls adjust the player, camera and controls later.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

	/// <summary>
	/// When true, Awake writes level and character into GameConstants, so the scene can be started
	/// directly at a chosen level.
	/// </summary>
	public bool testMode;
	/// <summary>
	/// Read only when testMode is set; in that case loadLevel builds this level number.
	/// </summary>
	public int level = 1;
	public int character = 1;
	public GamePlayManager gpm;
	/// <summary>
	/// Indexed by level number minus one: level 1 uses levels[0], and level 30 reads levels[29], so
	/// all thirty levels need thirty entries.
	/// </summary>
	public GameObject[] levels;
    /// <summary>
    /// Indexed the same way as levels; level 9 does not reposition the player, so it never reads
    /// index 8.
    /// </summary>
    public GameObject[] startingPoints;
    public Material level3NewMaterial;
    public GameObject test;
    public GameObject level3Gravel;
    public GameObject level3FakeTruckGravel;
    public GameObject level3FakeTruck;
    public GameObject level3TruckSP;
    public GameObject level3SecondObj;
    /// <summary>
    /// Enabled by the level 5 setup, reached there through gpm.lm.
    /// </summary>
    public GameObject level2Stones2;
    public Material level4NewMaterial;
    public Material level6NewMaterial;
    public GameObject[] level7CargoBox;
    public Material level7NewMaterial;

    /// <summary>
    /// Awake runs before Start on the same object, so the test override is already written when
    /// loadLevel reads GameConstants.activeLevel.
    /// </summary>
    void Awake ()
	{
		if (testMode) {
			GameConstants.activeLevel = level;
			GameConstants.activeCharacter = character;
		}
	}

	void Start ()
	{
		loadLevel ();
	}

	/// <summary>
	/// Branches on GameConstants.activeLevel, and any value outside 1 to 30 reaches the default
	/// branch, where nothing is enabled. For example, level 4 enables levels[3], makes the
	/// excavator the player and moves it to startingPoints[3]. The vehicle branches overwrite
	/// GameConstants.activeCharacter with a fixed number, so any code that reads it afterwards sees
	/// that number rather than the one chosen earlier.
	/// </summary>
	public void loadLevel ()
	{
		switch (GameConstants.activeLevel) {
		case 1:
			levels [0].SetActive (true);
                gpm.ca.craneDriller.SetActive(true);
                // The camera target and gpm.player are set to the same object, so the camera
                // follows whichever vehicle this branch enables.
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.craneDriller);
                GameConstants.activeCharacter = 9;
                gpm.player = gpm.ca.craneDriller;
                gpm.dialogScript.showDialogBox("Use JackHammer Machine to Partially Destroy Old Road");
                gpm.countBar.SetActive(true);
                // Shows the current parkingCount out of 12, for example "0 / 12" on a fresh count.
                // The text is set only once here.
                gpm.countText.text = GameConstants.parkingCount + " / 12";
                // Placement comes after gpm.player is reassigned, so the newly enabled vehicle is
                // moved rather than an earlier player.
                gpm.player.transform.position = startingPoints[0].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[0].gameObject.transform.rotation;
                break;
		case 2:
			levels [1].SetActive (true);
                GameConstants.activeCharacter = 8;
                gpm.ca.bullDozer.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.bullDozer);
                // The bulldozer level hides the hand joystick and the counter bar but leaves the
                // body joystick as it is.
                gpm.handJoyStick.SetActive(false);
                gpm.countBar.SetActive(false);
                gpm.player = gpm.ca.bullDozer;
                gpm.dialogScript.showDialogBox("Use Bulldozer to Clear The Old Road from Debris and Left over Rocks!");
                // This branch moves gpm.ca.bullDozer directly, which is the same object just
                // stored in gpm.player.
                gpm.ca.bullDozer.transform.position = startingPoints[1].gameObject.transform.position;
                gpm.ca.bullDozer.transform.rotation = startingPoints[1].gameObject.transform.rotation;
                break;
		case 3:
			levels [2].SetActive (true);
                gpm.ca.roadDestroyer.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.roadDestroyer);
                GameConstants.activeCharacter = 11;
                gpm.player = gpm.ca.roadDestroyer;
                gpm.dialogScript.showDialogBox("Use the Road Destroyer to Pave Way for New Road");
                gpm.bodyJoyStick.SetActive(false);
                gpm.handJoyStick.SetActive(false);
                gpm.player.transform.position = startingPoints[2].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[2].gameObject.transform.rotation;
                break;
		case 4:
			levels [3].SetActive (true);
                gpm.ca.excavator.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.excavator);
                GameConstants.activeCharacter = 1;
                gpm.player = gpm.ca.excavator;
                gpm.dialogScript.showDialogBox("Use the Excavator To Pick Up Stone Gravel and Throw in Dump Truck, then Drop Gravel on Destroyed Road!");
                gpm.countBar.SetActive(false);
                gpm.player.transform.position = startingPoints[3].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[3].gameObject.transform.rotation;
                break;
		case 5:
			levels [4].SetActive (true);
                gpm.ca.dumpTruck.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.dumpTruck);
                GameConstants.activeCharacter = 9;
                gpm.player = gpm.ca.dumpTruck;
                gpm.dialogScript.showDialogBox("Deliver Coal Tar to the Road Construction Site");
                // Level 5 also enables the level2Stones2 object, reached through gpm.lm.
                gpm.lm.level2Stones2.SetActive(true);
                gpm.handJoyStick.SetActive(false);
                // Hides every entry of dumpTruckArches; an empty array leaves the truck unchanged.
                for (int i = 0; i < gpm.ca.dumpTruckArches.Length; i++)
                {
                    gpm.ca.dumpTruckArches[i].SetActive(false);
                }
                gpm.player.transform.position = startingPoints[4].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[4].gameObject.transform.rotation;
                break;
		case 6:
			levels [5].SetActive (true);
                gpm.ca.roadCreator.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.roadCreator);
                GameConstants.activeCharacter = 12;
                gpm.player = gpm.ca.roadCreator;
                gpm.dialogScript.showDialogBox("Use The Road Creator Machine to Create Portions of New Road");
                gpm.bodyJoyStick.SetActive(false);
                gpm.handJoyStick.SetActive(false);
                gpm.countBar.SetActive(true);
                // Levels 6 and 7 both count toward a target of 15.
                gpm.countText.text = GameConstants.parkingCount + " / 15";
                gpm.player.transform.position = startingPoints[5].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[5].gameObject.transform.rotation;
                break;
		case 7:
			levels [6].SetActive (true);
                gpm.ca.roller.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.roller);
                GameConstants.activeCharacter = 4;
                gpm.player = gpm.ca.roller;
                gpm.dialogScript.showDialogBox("Use the Road Roller to Flatten & Smoothen the Newly Cnstructed Road");
                gpm.bodyJoyStick.SetActive(false);
                gpm.handJoyStick.SetActive(false);
                gpm.countBar.SetActive(true);
                gpm.countText.text = GameConstants.parkingCount + " / 15";
                gpm.player.transform.position = startingPoints[6].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[6].gameObject.transform.rotation;
                break;
		case 8:
			levels [7].SetActive (true);
                gpm.ca.loaderTruck.SetActive(true);
                gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.loaderTruck);
                GameConstants.activeCharacter = 6;
                gpm.player = gpm.ca.loaderTruck;
                gpm.dialogScript.showDialogBox("Transport the Gold Cargo to the Warehouse using Truck & then Unload the Gold Using Forklifter!");
                gpm.bodyJoyStick.SetActive(false);
                gpm.handJoyStick.SetActive(false);
                gpm.countBar.SetActive(false);
                // Level 8 enables the loaderVehicles group together with the truck.
                gpm.ca.loaderVehicles.SetActive(true);
                gpm.ca.loaderTruck.transform.position = startingPoints[7].gameObject.transform.position;
                gpm.ca.loaderTruck.transform.rotation = startingPoints[7].gameObject.transform.rotation;
                break;
		// Level 9 only enables its root and hides the three sliders. It sets no vehicle, camera
		// target or position, so gpm.player keeps whatever value it had before.
		case 9:
			levels [8].SetActive (true);
                gpm.handSlider.gameObject.SetActive(false);
                gpm.scoopSlider.gameObject.SetActive(false);
                gpm.bodySlider.gameObject.SetActive(false);
                break;
		// Levels 10 to 30 follow one pattern: enable the root and move the existing gpm.player.
		// These branches never assign gpm.player, so it must already be set.
		case 10:
			levels [9].SetActive (true);
			gpm.player.transform.position = startingPoints [9].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [9].gameObject.transform.rotation;
			break;
		case 11:
			levels [10].SetActive (true);
			gpm.player.transform.position = startingPoints [10].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [10].gameObject.transform.rotation;
			break;
		case 12:
			levels [11].SetActive (true);
			gpm.player.transform.position = startingPoints [11].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [11].gameObject.transform.rotation;
			break;
		case 13:
			levels [12].SetActive (true);
			gpm.player.transform.position = startingPoints [12].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [12].gameObject.transform.rotation;
			break;
		case 14:
			levels [13].SetActive (true);
			gpm.player.transform.position = startingPoints [13].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [13].gameObject.transform.rotation;
			break;
		case 15:
			levels [14].SetActive (true);
			gpm.player.transform.position = startingPoints [14].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [14].gameObject.transform.rotation;
			break;
		case 16:
			levels [15].SetActive (true);
			gpm.player.transform.position = startingPoints [15].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [15].gameObject.transform.rotation;
			break;
		case 17:
			levels [16].SetActive (true);
			gpm.player.transform.position = startingPoints [16].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [16].gameObject.transform.rotation;
			break;
		case 18:
			levels [17].SetActive (true);
			gpm.player.transform.position = startingPoints [17].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [17].gameObject.transform.rotation;
			break;
		case 19:
			levels [18].SetActive (true);
			gpm.player.transform.position = startingPoints [18].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [18].gameObject.transform.rotation;
			break;
		case 20:
			levels [19].SetActive (true);
			gpm.player.transform.position = startingPoints [19].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [19].gameObject.transform.rotation;
			break;
		case 21:
			levels [20].SetActive (true);
			gpm.player.transform.position = startingPoints [20].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [20].gameObject.transform.rotation;
			break;
		case 22:
			levels [21].SetActive (true);
			gpm.player.transform.position = startingPoints [21].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [21].gameObject.transform.rotation;
			break;
		case 23:
			levels [22].SetActive (true);
			gpm.player.transform.position = startingPoints [22].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [22].gameObject.transform.rotation;
			break;
		case 24:
			levels [23].SetActive (true);
			gpm.player.transform.position = startingPoints [23].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [23].gameObject.transform.rotation;
			break;
		case 25:
			levels [24].SetActive (true);
			gpm.player.transform.position = startingPoints [24].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [24].gameObject.transform.rotation;
			break;
		case 26:
			levels [25].SetActive (true);
			gpm.player.transform.position = startingPoints [25].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [25].gameObject.transform.rotation;
			break;
		case 27:
			levels [26].SetActive (true);
			gpm.player.transform.position = startingPoints [26].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [26].gameObject.transform.rotation;
			break;
		case 28:
			levels [27].SetActive (true);
			gpm.player.transform.position = startingPoints [27].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [27].gameObject.transform.rotation;
			break;
		case 29:
			levels [28].SetActive (true);
			gpm.player.transform.position = startingPoints [28].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [28].gameObject.transform.rotation;
			break;
		case 30:
			levels [29].SetActive (true);
			gpm.player.transform.position = startingPoints [29].gameObject.transform.position;
			gpm.player.transform.rotation = startingPoints [29].gameObject.transform.rotation;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sets the RCC_Camera third-person distance to 8.1 and height to 5.5, looking the component up
	/// once for each value.
	/// </summary>
	public void changeControls ()
	{
		gpm.mainCam.GetComponent<RCC_Camera> ().TPSDistance = 8.1f;
		gpm.mainCam.GetComponent<RCC_Camera> ().TPSHeight = 5.5f; 
	}

	public void startGame ()
	{
	}

	/// <summary>
	/// Switches the player, main camera and car controls on or off together, so all three share one
	/// active state.
	/// </summary>
	public void togglePlayer (bool val)
	{
		if (val) {
			gpm.player.SetActive (true);
			gpm.mainCam.SetActive (true);
			gpm.carControls.SetActive (true);
		} else {
			gpm.player.SetActive (false);
			gpm.mainCam.SetActive (false);
			gpm.carControls.SetActive (false);
		}
	}


}
