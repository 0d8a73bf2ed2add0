/*
 * Counts down delayTime seconds of scaled time, then pushes every Rigidbody within blastRadius
 * away from its position and destroys itself.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {
	private float countdown;
	private bool hasExploded = false;
	public float delayTime = 3f;
    public float blastRadius = 5f;
    public float blastForce = 700f;

	void Start () {
		countdown = delayTime;
	}
	
	void Update () {
		countdown -= Time.deltaTime;
		if (countdown <= 0 && !hasExploded) {
			explode ();
			hasExploded = true;
		}
	}
	public void explode (){
		Collider[] colliders = Physics.OverlapSphere (transform.position, blastRadius);
		foreach (Collider nearbyObject in colliders) {
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = false;
                rb.AddExplosionForce(blastForce, transform.position, blastRadius);
                if (nearbyObject.gameObject.tag == "Enemy")
                {
                    // Enemy bodies end up kinematic, so the physics step does not move them with
                    // the force just added.
                    rb.isKinematic = true;
                }
            }

		}
		Destroy (this.gameObject);

	}
}
