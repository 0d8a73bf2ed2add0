/*
 * Scripts the garbage pickup as a chain of timed Invoke calls: pick animation, drop, camera fade,
 * then return. returnToGame puts the can back and re-enables the main camera, canvas and car
 * physics. It then either completes the level or reveals the next destination. Collisions with
 * enemies cut time from the timer.
 */
using UnityEngine;

public class GarbageTruck : MonoBehaviour {
    public GamePlayManager gpm;
    public GameObject civilian;
	public GameObject trashCan;
	public GameObject hooks;
    public GameObject truckBody;
    public GameObject garbage;
    public GameObject nextDestination;

    void Start () {
	
	}
    public void hidetimeImg()
    {
    }
    public void OnCollisionEnter(Collision other) {
        Debug.Log("test");
        if (other.gameObject.tag == "Enemy")
        {
            // Each collision with an Enemy-tagged object takes 3 s off the timer.
            gpm.time.timeLeft = gpm.time.timeLeft - 3;
            Invoke("hidetimeImg",1f);
        }
    }
    public void returnToGame(){
		trashCan.transform.parent = this.gameObject.transform;
		trashCan.SetActive (false);
        garbage.SetActive(false);
		gpm.mainCam.SetActive (true);
		gpm.mainCanvas.SetActive (true);
        gpm.player.GetComponent<Rigidbody>().isKinematic = false;
        // Level 1 completes on the first return. From level 4 on, the first return reveals
        // nextDestination and the second completes the level. Levels 2 and 3 do neither here.
        if (GameConstants.activeLevel == 1)
        {
            Invoke("Complete",1.5f);
        }
        if (GameConstants.activeLevel >= 4)
        {
            if (GameConstants.firstObjectiveCleared)
            {
                Invoke("Complete", 1.5f);
            }
            else
            {
                nextDestination.SetActive(true);
                GameConstants.firstObjectiveCleared = true;
            }

        }
    }

    public void startFade(){
		gpm.fadeIn (1.5f);
		Invoke ("returnToGame", 1.3f);
	}

	public void pickUpGarbage(){
		trashCan.transform.parent = hooks.transform;
		GetComponent<Animator> ().SetBool ("isPick",true);
		// Starting from pickUpGarbage at 0 s, the chain reaches dropGarbage at 7 s, startFade at
		// 14 s and returnToGame at 15.3 s. On level 1, Complete follows at 16.8 s.
		Invoke ("dropGarbage",7f);
	}

	public void dropGarbage(){
        GetComponent<Animator>().SetBool("isDrop", true);
        Invoke ("startFade",7f);
	}
    public void CivilianReturn() {
        civilian.GetComponent<Animator>().SetBool("isIdle",true);
        // The civilian walks its waypoints in reverse and is hidden 5 s after this call (0.5 s +
        // 4.5 s).
        civilian.GetComponent<Animator>().SetBool("isWalking", true);
        civilian.GetComponent<MyWayPoint>().reverse = true;
        Invoke("CivilianReturn2", 0.5f);
    }
    public void CivilianReturn2()
    {
        civilian.GetComponent<MyWayPoint>().go = true;

        Invoke("CivilianReturn3", 4.5f);
    }
    public void CivilianReturn3()
    {
        civilian.SetActive(false);
    }
    public void Complete()
    {
        gpm.LevelComplete();
    }
    public void Fail()
    {
        gpm.GameOver();
    }
}
