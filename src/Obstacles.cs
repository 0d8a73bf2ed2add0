/*
 * Reacts when a collider tagged Player enters this object's trigger. On an object tagged obstacle,
 * it freezes the player's Rigidbody, flashes this mesh between materialToRender and its starting
 * material, plays gpm.crashSound and can stop a parent Animator, then calls LevelFail after 3
 * seconds. On an object tagged End, it freezes the player, hides gpm.mainCanvas and calls Complete
 * after 3 seconds. Both outcomes show the canvas again before telling the GamePlayManager.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour
{
	public GamePlayManager gpm;
	public Material materialToRender;
    private Material objectMaterial;
	public bool isAnimator;

	void Start ()
	{
        // Keeps the renderer's own material so restoreMaterial can put it back.
        objectMaterial = gameObject.GetComponent <MeshRenderer> ().material;
	}

	public void OnTriggerEnter (Collider other)
	{
		Debug.Log ("Obstacles:OnTriggerEnter: other is: "+other.gameObject.name);
        if (gameObject.tag == "obstacle" && other.gameObject.tag == "Player")
        {
            Debug.Log("player triggered " + isAnimator);
                // Making the Rigidbody kinematic stops physics from moving the player; the
                // Rigidbody is found from the collider upward.
                other.gameObject.GetComponentInParent<Rigidbody>().isKinematic = true;
                changeMaterial();
                gpm.crashSound.Play();
            if (isAnimator)
            {
                print("stop");

                // An Animator speed of 0 halts the parent's animation playback.
                gameObject.GetComponentInParent<Animator>().speed = 0;
            }

            Invoke("LevelFail", 3);

        }
        if (gameObject.tag == "End" && other.gameObject.tag == "Player")
        {
            Debug.Log("player triggered");
            other.gameObject.GetComponentInParent<Rigidbody>().isKinematic = true;
            gpm.mainCanvas.SetActive(false);
            Invoke("Complete", 3);
        }
    }
	/// <summary>
	/// changeMaterial and restoreMaterial schedule each other every 0.5 seconds, so once started
	/// the mesh keeps alternating while this component exists. A second trigger starts another such
	/// chain.
	/// </summary>
	public void changeMaterial ()
	{
		gameObject.GetComponent <MeshRenderer> ().material = materialToRender;
        Invoke("restoreMaterial", 0.5f);
    }

    public void restoreMaterial()
    {
        gameObject.GetComponent<MeshRenderer>().material = objectMaterial;
        Invoke("changeMaterial", 0.5f);
    }

	/// <summary>
	/// Shows mainCanvas again, then calls the GamePlayManager's game-over handling.
	/// </summary>
	public void LevelFail ()
	{
        gpm.mainCanvas.SetActive (true);
		gpm.GameOver ();
	}

	public void Complete ()
	{
		gpm.mainCanvas.SetActive (true);
		gpm.LevelComplete ();
	}
}
