/*
 * Drives one objective point in a construction-vehicle level, with its behaviour chosen by this
 * object's tag and the tag of whatever touches it. Collision and trigger callbacks track progress
 * through a growing timer, hit counts, scale changes or the radial loading bar shared on gpm. On
 * completion they raise GameConstants.parkingCount or hitCount, activate nextDestination and
 * remove this object. Scoop and dump steps pass control back and forth through the static flags
 * scoopFullCheck and basketCheck. Level endings go through Complete, usually after a delay set
 * with Invoke, and vehicle swaps go through level2DumpTruck and level3DumpTruck.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class DestinationPoint : MonoBehaviour {
	public GamePlayManager gpm;
	public GameObject nextDestination;
	public GameObject objHide;
	public GameObject cutterParticles;
	public GameObject drillerParticles;
	public GameObject dumperParticles;
	public GameObject snowParticles;
    
	/// <summary>
	/// Starts at 1 and grows while a stone or roller is in contact; reaching 6 completes that
	/// contact.
	/// </summary>
	float contactTimer = 1f;
	bool updateCheck;
	/// <summary>
	/// Latches the first completion so counters and spawns happen once per instance.
	/// </summary>
	bool oneTimeCheck;
	bool completeTimeCheck;
	/// <summary>
	/// Once set, it stays set and stops this instance from filling the loading bar any further.
	/// </summary>
	bool radialBarCheck;
	/// <summary>
	/// Number of times a scoop has entered this stone's trigger.
	/// </summary>
	int hammerCount;

	// Use this for initialization
	void Start () {
        // Start runs the first time an object is enabled. So when a finished point activates
        // nextDestination, the new point retargets every arrow in gpm.arrow to itself;
        // Player-tagged objects skip this.
        if (gameObject.tag == "Player") {            
        }
        else {
            for (int i = 0; i < gpm.arrow.Length; i++) {
                gpm.arrow[i].GetComponent<MyLookAt>().target = gameObject.transform;
            }
        }
	}

    public void OnCollisionEnter(Collision other) {
		// scoopFullCheck and basketCheck alternate between scoop and dump. Touching sand sets
		// scoopFullCheck so that the next basket contact counts as a dump.
		if (gameObject.tag == "sand" && other.gameObject.tag == "Player" && !GameConstants.scoopFullCheck) {
			gpm.ca.excavatorGold.SetActive(true);
            GameConstants.basketCheck = false;
            GameConstants.scoopFullCheck = true;
			// The sand piece is destroyed on its first valid touch, so each piece gives one scoop.
			Destroy(gameObject);
		}
    }

    public void OnCollisionStay(Collision other) {
		// For a stone drilled by the vehicle itself, the vehicle's particles show only during
		// contact; level 5 uses the crane's set.
		if (gameObject.tag == "stone" && other.gameObject.tag == "Player") {
			if (GameConstants.activeLevel == 5) {
				gpm.ca.craneDrillerParticles.SetActive (true);
			}
			else {
				gpm.ca.drillerParticles.SetActive(true);
			}

            // The timer persists across contacts because OnCollisionExit never resets contactTimer;
            // only the particle state is cleared on exit.
            if (contactTimer >= 6f) {
				if (!oneTimeCheck) {
					// Unparenting lets the stone's own particle effect outlive the Destroy of this
					// object below. On levels 4 and 5 the effect is left running; on other levels
					// it is removed after 3 seconds.
					drillerParticles.transform.parent = null;
					drillerParticles.SetActive(true);
					if (GameConstants.activeLevel == 5) {
						gpm.ca.craneDrillerParticles.SetActive (false);
					}
					else {
						gpm.ca.drillerParticles.SetActive(false);
					}
					oneTimeCheck = true;
                    GameConstants.parkingCount++;
                    if (GameConstants.activeLevel == 4 || GameConstants.activeLevel == 5) {
                        
                    }
                    else {					
						Destroy (drillerParticles,3f);
                    }
					Destroy(gameObject);
				}
            }
            else {
                // Growth is proportional to contactTimer itself, so it compounds roughly like e^t
                // from 1 to 6. That takes about ln 6 ≈ 1.8 seconds of continuous contact, not
                // five.
                contactTimer += contactTimer * Time.deltaTime;
            }            
		} 

        // A roller in collision uses the same compounding timer as the stone, then reveals
        // nextDestination and removes itself.
        if (gameObject.tag == "roller" && other.gameObject.tag == "Player") {
            if (contactTimer >= 6f) {
                if (!oneTimeCheck) {
                    nextDestination.SetActive(true);
                    GameConstants.parkingCount++;
                    Destroy(gameObject);
                }
            }
            else {
                contactTimer += contactTimer * Time.deltaTime;
            }
        }
    }

    public void OnCollisionExit(Collision other) {
		if (gameObject.tag == "stone" && other.gameObject.tag == "Player") {
			if (GameConstants.activeLevel == 5) {
				gpm.ca.craneDrillerParticles.SetActive (false);
			}
			else {
				gpm.ca.drillerParticles.SetActive(false);
			}
		}
    }

    /// <summary>
    /// Swaps the first material of this mesh for level4NewMaterial and turns off the dump truck
    /// particles. Renderer.materials hands back a copy of the array, so the edited array must be
    /// assigned back before the change shows.
    /// </summary>
    public void test() {
        Material[] levelMaterials = gameObject.GetComponent<MeshRenderer>().materials;
        levelMaterials[0] = gpm.lm.level4NewMaterial;
        gameObject.GetComponent<MeshRenderer>().materials = levelMaterials;

        gpm.ca.dumpTruckParticles.SetActive(false);
    }

    public void OnTriggerEnter(Collider other) {
        Debug.Log("DestinationPoint:OnTriggerEnter:other is: " + other.gameObject.tag + " this is: " + gameObject.tag);
        // A stand entering a Street section starts the dump particles on any level, but only level
        // 4 counts and recolours the section. The text shows parkingCount from before this
        // section's increment.
        if (gameObject.tag == "Street" && other.gameObject.tag == "stand" && !oneTimeCheck) {
			gpm.ca.dumpTruckParticles.SetActive (true);
            if (GameConstants.activeLevel == 4) {
                gpm.countText.text = GameConstants.parkingCount + " / 59";

                Material[] levelMaterials = gameObject.GetComponent<MeshRenderer>().materials;
                levelMaterials[0] = gpm.lm.level4NewMaterial;
                gameObject.GetComponent<MeshRenderer>().materials = levelMaterials;

                GameConstants.parkingCount++;
                oneTimeCheck = true;
            }
        }

		// Each separate entry of the scoop counts as one blow, and staying inside adds nothing, so
		// breaking the stone takes 24 entries. objHide is unparented before this object is
		// deactivated so that it stays visible.
		if (gameObject.tag == "stone" && other.gameObject.tag == "scoop") {
			gpm.ca.craneDrillerParticles.SetActive(true);
			gpm.drillSound.Play();
			hammerCount++;
			if (!oneTimeCheck && hammerCount >= 24) {
				objHide.SetActive(true);
                gpm.ca.craneDrillerParticles.SetActive(false);
				objHide.transform.parent = null;
				nextDestination.SetActive(true);
				gameObject.SetActive(false);
				GameConstants.parkingCount++;
				gpm.drillSound.Stop();
				oneTimeCheck = true;
			}
		}

        // Cargo touching grass ends the game, once.
        if (gameObject.tag == "Grass" && other.gameObject.tag == "cargo" && !oneTimeCheck) {
			gpm.GameOver ();
			oneTimeCheck = true;
        }

        // Each dump raises the fake truck gravel's Y scale by 0.0005 and hides the sand particles
        // 3 s later. While parkingCount is below 5 the dump is counted. Starting from 0, dumps one
        // to five bring it to 5, and the sixth starts a fade and swaps to the dump truck 1.2 s
        // later.
        if (gameObject.tag == "basket" && other.gameObject.tag == "scoop" && !GameConstants.basketCheck) {
            gpm.lm.level3FakeTruckGravel.transform.localScale = new Vector3(gpm.lm.level3FakeTruckGravel.transform.localScale.x, gpm.lm.level3FakeTruckGravel.transform.localScale.y + 0.0005f, gpm.lm.level3FakeTruckGravel.transform.localScale.z);
			gpm.ca.excavatorScoopSand.SetActive(false);
            gpm.ca.excavatorSandParticles.SetActive(true);
            Invoke("hideSandParticle", 3f);
            if (GameConstants.parkingCount >= 5)
            {
                gpm.fadeIn(1.5f);
                Invoke("level3DumpTruck", 1.2f);
            }
            else
            {
                GameConstants.parkingCount++;
            }
            GameConstants.basketCheck = true;
            GameConstants.scoopFullCheck = false;
        }

        // A scoop is taken only after a dump has cleared scoopFullCheck. Each scoop shrinks the
        // gravel pile by 0.0007 on every axis.
        if (gameObject.tag == "stand" && other.gameObject.tag == "scoop" && !GameConstants.scoopFullCheck) {
            gpm.lm.level3Gravel.transform.localScale = new Vector3(gpm.lm.level3Gravel.transform.localScale.x - 0.0007f, gpm.lm.level3Gravel.transform.localScale.y - 0.0007f, gpm.lm.level3Gravel.transform.localScale.z - 0.0007f);
            gpm.ca.excavatorScoopSand.SetActive(true);
            GameConstants.basketCheck = false;
            GameConstants.scoopFullCheck = true;
        }

        if (gameObject.tag == "wall" && other.gameObject.tag == "Player") {
			
        }
    }

    /// <summary>
    /// Invoked 3 s after a dump to turn off the sand particles that dump started.
    /// </summary>
    public void hideSandParticle() {
        gpm.ca.excavatorSandParticles.SetActive(false);
    }

    public void OnTriggerStay(Collider other) {
        // Stay callbacks run once per physics step, where Time.deltaTime is the fixed step, so
        // adding deltaTime × 0.1 fills the bar in about ten seconds of contact. At a 0.02 s step
        // that is 500 steps of 0.002. The bar lives on gpm and is shared by every point.
        if (gameObject.tag == "roller" && other.gameObject.tag == "Player" && !oneTimeCheck) {
            if (!radialBarCheck) {
                gpm.radialProgressBar.SetActive(true);
                gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime * 0.1f;
                gpm.ca.roadDestroyerParticles.SetActive(true);
                gpm.ca.roadCreatorParticles.SetActive(true);
            }

            // On completion the bar resets for the next point and the road particles stop. objHide
            // gets the new material on levels 3, 6 or 7; on other levels its first material is
            // written back unchanged.
            if (gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1f && !oneTimeCheck) {
                gpm.ca.roadDestroyerParticles.SetActive(false);
                gpm.ca.roadCreatorParticles.SetActive(false);
                radialBarCheck = true;
                gpm.radialProgressBar.SetActive(false);
                gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;

				GameConstants.parkingCount++;

                Material[] levelMaterials = objHide.gameObject.GetComponent<MeshRenderer>().materials;
                if (GameConstants.activeLevel == 3) {
                    levelMaterials[0] = gpm.lm.level3NewMaterial;
                }
                else if (GameConstants.activeLevel == 6) {
                    levelMaterials[0] = gpm.lm.level6NewMaterial;
                }
                else if (GameConstants.activeLevel == 7) {
                    levelMaterials[0] = gpm.lm.level7NewMaterial;
                }

                objHide.gameObject.GetComponent<MeshRenderer>().materials = levelMaterials;

                nextDestination.SetActive(true);
                Destroy(gameObject);
                oneTimeCheck = true;

                oneTimeCheck = true;
                
            }
        }

		// The box shrinks by 0.0007 on each axis per physics step while a roller stays in it. From
		// a scale of 1, z reaches 0.68 after about 458 steps, roughly nine seconds. The eighth
		// erased box schedules Complete; earlier ones update the counter against
		// riderCount[activeLevel-1].
		if (gameObject.tag == "box" && other.gameObject.tag == "roller") {
			transform.localScale = new Vector3 (transform.localScale.x - 0.0007f, transform.localScale.y - 0.0007f, transform.localScale.z - 0.0007f);
			if (transform.localScale.z <= 0.68f) {
				Debug.Log ("erased");
				if (!oneTimeCheck) {
					GameConstants.hitCount++;
					if (GameConstants.hitCount == 8) {
						Invoke ("Complete", 1f);
					} else {
						gpm.countText.text = GameConstants.hitCount + " / " + GameConstants.riderCount[GameConstants.activeLevel-1];
					}
					oneTimeCheck = true;
				}
			}
		} 

        // Cutting needs the tool flag held: cutterCheck on levels 1 and 5, drillerCheck on levels
        // 2 and 6. Dropping the flag resets the bar to 0, so the fill must come from one unbroken
        // hold. A full bar calls showRocks 0.6 s later.
        if (gameObject.tag == "stone" && other.gameObject.tag == "tool") {
            if (GameConstants.activeLevel == 1 || GameConstants.activeLevel == 5) {
                if (GameConstants.cutterCheck) {
					cutterParticles.SetActive (true);

					gpm.radialProgressBar.SetActive(true);
					gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime * 0.1f;

					if (gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1f && !oneTimeCheck) {
						Invoke("showRocks", 0.6f);
						oneTimeCheck = true;
					}
                }
                else {
					cutterParticles.SetActive(false);
					gpm.radialProgressBar.SetActive(false);
					gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
                }
            }

            if (GameConstants.activeLevel == 2 || GameConstants.activeLevel == 6) {
                if (GameConstants.drillerCheck) {
					drillerParticles.SetActive (true);

					gpm.radialProgressBar.SetActive(true);
					gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime * 0.1f;

					if (gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1f && !oneTimeCheck) {
						Invoke("showRocks", 0.6f);
						oneTimeCheck = true;
					}
                }
                else {
					drillerParticles.SetActive(false);
					gpm.radialProgressBar.SetActive(false);
					gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
                }
            }
        }


        // At the Start point, a full bar completes level 1 or swaps level 2 to the dump truck
        // after a fade. On level 4 it shows the gravel objective and hides this point.
        // OnTriggerExit resets the bar if the player leaves early.
        if (gameObject.tag == "Start" && other.gameObject.tag == "Player") {
            if (!radialBarCheck) {
                gpm.radialProgressBar.SetActive(true);
                gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime * 0.1f;
            }

            if (gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1f && !oneTimeCheck) {
                radialBarCheck = true;
                gpm.radialProgressBar.SetActive(false);
                gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
                if (GameConstants.activeLevel == 1) {
                    Invoke("Complete", 1.2f);
                }

                if (GameConstants.activeLevel == 2) {
					gpm.fadeIn (1.5f);
                    Invoke("level2DumpTruck", 1.2f);
                }

				if (GameConstants.activeLevel == 4) {
					gpm.dialogScript.showDialogBox ("Now Dump All the Stone Gravel on the Destroyed Road");
					gpm.countBar.SetActive (true);
					GameConstants.firstObjectiveCleared = true;
					gpm.countText.text = GameConstants.parkingCount + " / 60";
					gameObject.SetActive (false);
				}
                oneTimeCheck = true;
            }
        }

        // Finish works the same on levels 1 to 8: a full bar fades out and calls Complete 1.2 s
        // later.
        if (gameObject.tag == "Finish" && other.gameObject.tag == "Player") {
            if (GameConstants.activeLevel == 1 || GameConstants.activeLevel == 2 || GameConstants.activeLevel == 3 || GameConstants.activeLevel == 4 || GameConstants.activeLevel == 5 || GameConstants.activeLevel == 6 || GameConstants.activeLevel == 7 || GameConstants.activeLevel == 8) {
                if (!radialBarCheck) {
                    gpm.radialProgressBar.SetActive(true);
                    gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime * 0.1f;
                }

                if (gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1f && !oneTimeCheck) {
                    radialBarCheck = true;
                    gpm.radialProgressBar.SetActive(false);
                    gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
                    gpm.fadeIn(1.5f);
                    Invoke("Complete", 1.2f);
                    oneTimeCheck = true;
                }
            }
        }

        // End applies only on level 3; it calls Complete 1 s after the bar fills, with no fade.
        if (gameObject.tag == "End" && other.gameObject.tag == "Player" && GameConstants.activeLevel == 3) {
            if (!radialBarCheck) {
                gpm.radialProgressBar.SetActive(true);
                gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount += Time.deltaTime * 0.1f;
            }

            if (gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount >= 1f && !oneTimeCheck) {
                radialBarCheck = true;
                gpm.radialProgressBar.SetActive(false);
                gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
                Invoke("Complete", 1f);
                oneTimeCheck = true;
            }
        }
    }

	public void lastScene() {
	}

    /// <summary>
    /// Among these exit cases only Start resets the loading bar; leaving other points keeps the
    /// partial fill.
    /// </summary>
    public void OnTriggerExit(Collider other) {
        if (gameObject.tag == "Start" && other.gameObject.tag == "Player") {
            gpm.radialProgressBar.SetActive(false);
            gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
        }

        if (gameObject.tag == "one" && other.gameObject.tag == "stand") {
			gpm.ca.dumpTruckParticles.SetActive(false);
        }

        // Dump particles stop when the truck leaves a basket only on levels 4 and 8.
        if (gameObject.tag == "basket" && (other.gameObject.tag == "truck")) {
            if (GameConstants.activeLevel == 4 || GameConstants.activeLevel == 8) {
				dumperParticles.SetActive(false);
            }
        }

		if (gameObject.tag == "stone" && other.gameObject.tag == "scoop") {
		}
    }

	/// <summary>
	/// Finishes a cut or drilled stone. It stops both tool effects and the bar, reveals objHide
	/// detached from this object, activates nextDestination, deactivates the stone and counts it.
	/// </summary>
	public void showRocks() {
		cutterParticles.SetActive(false);
		drillerParticles.SetActive(false);
		gpm.radialProgressBar.SetActive(false);
		gpm.loadingBar.gameObject.GetComponent<Image>().fillAmount = 0f;
		objHide.SetActive(true);
		objHide.transform.parent = null;
		nextDestination.SetActive(true);
		gameObject.SetActive(false);
		GameConstants.parkingCount++;
	}

	/// <summary>
	/// Hands control from the bulldozer to the dump truck: gpm.player, activeCharacter 3 and the
	/// RCC camera target all switch, then nextDestination appears.
	/// </summary>
	public void level2DumpTruck() {
		gpm.ca.bullDozer.SetActive(false);
		gpm.player = gpm.ca.dumpTruck;
        GameConstants.activeCharacter = 3;
        gpm.ca.dumpTruck.SetActive(true);
        gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.dumpTruck);
        nextDestination.SetActive(true);
	}

	/// <summary>
	/// Level 3 handover after the last dump. Hides the excavator, its joystick, the fake truck and
	/// the gravel pile. Places the dump truck at level3TruckSP already loaded with sand, hides its
	/// arches and shows the second objective.
	/// </summary>
	public void level3DumpTruck() {
		gpm.dialogScript.showDialogBox("Now Drive the Dump Truck and then Drop Stone Gravel to Old Road");
		gpm.ca.excavator.SetActive(false);
		gpm.handJoyStick.SetActive(false);
		gpm.player = gpm.ca.dumpTruck;
        GameConstants.activeCharacter = 3;
        gpm.ca.dumpTruck.SetActive(true);
        gpm.ca.dumpTruck.transform.position = gpm.lm.level3TruckSP.gameObject.transform.position;
        gpm.ca.dumpTruck.transform.rotation = gpm.lm.level3TruckSP.gameObject.transform.rotation;
        gpm.mainCam.GetComponent<RCC_Camera>().SetPlayerCar(gpm.ca.dumpTruck);
        gpm.lm.level3FakeTruck.SetActive(false);
		gpm.lm.level2Stones2.SetActive (false);
		gpm.lm.level3Gravel.SetActive (false);
		gpm.ca.dumpTruckSand.SetActive (true);
        for (int i = 0; i < gpm.ca.dumpTruckArches.Length; i++) {
            gpm.ca.dumpTruckArches[i].SetActive(false);
        }

        gpm.lm.level3SecondObj.SetActive(true);
    }

    /// <summary>
    /// Reached from several delayed Invokes; shows the main canvas and reports completion to gpm at
    /// most once per instance.
    /// </summary>
    public void Complete() {
		print ("DP Complete");
        if (!completeTimeCheck) {
            gpm.mainCanvas.SetActive(true);
            gpm.LevelComplete();
            completeTimeCheck = true;
        }
    }

	public void startFade() {
		gpm.fadeIn (1.5f);
	}
    
    public void Fail() {
        gpm.GameOver();
    }
}
