/*
 * Moves this object through the children of path one at a time, facing the current target child
 * and stepping forward at speed units per second. When it comes within minDistance of the target,
 * it picks the next child in order, in reverse with wrap-around, or at random. A forward run stops
 * at the last child by clearing go, while reverse and random runs keep going.
 */
using UnityEngine;

public class MyWayPoint : MonoBehaviour
{
	public GameObject[] waypoints;
	/// <summary>
	/// Index of the current target among path's children.
	/// </summary>
	public int num;
	public float minDistance;
	public float speed;
	public GameObject path;
	public bool rand;
	public bool reverse = false;
    public GamePlayManager gpm;

    public bool go = true;

	// Use this for initialization
	void Start ()
	{
		// A reverse run starts at the last child; with 5 children, num starts at 4.
		if (reverse) {
			num = path.transform.childCount - 1;
		} else {
			num = 0;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The distance is measured even while go is false, so path needs at least one child at all
		// times.
		float distance = Vector3.Distance (gameObject.transform.position, path.transform.GetChild (num).transform.position);
		if (go) {
			if (distance > minDistance) {
				Move ();
			} else {
				if (!rand) {
					if (reverse) {
						if (num == 0) {
							num = path.transform.childCount - 1;
						} else {
							num--;
						}
					} else {
						// At the last child a forward run stops: go is cleared and num goes back
						// to 0, so setting go again restarts the run from the first child.
						if (num + 1 == path.transform.childCount) {

                                if (gameObject.tag == "Human")
                                {
                                }
						    go = false;
							num = 0;
                                   
                        } else {
							num++;
						}
					}
				} else {
					// The integer Random.Range excludes its upper bound, so any child index can
					// come up, including the current one.
					num = Random.Range (0, path.transform.childCount);
				}
			}
		}
		
	}
	/// <summary>
	/// Each frame turns toward the target and steps speed times deltaTime along the new forward
	/// direction. A step larger than minDistance can pass the target, and the next frame turns back
	/// toward it.
	/// </summary>
	public void Move ()
	{
		gameObject.transform.LookAt (path.transform.GetChild (num).transform.position);
		gameObject.transform.position += gameObject.transform.forward * speed * Time.deltaTime;
	}
}
