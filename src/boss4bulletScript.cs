/*
 * A homing shot that is pushed toward the player each frame and removes itself when it leaves the
 * camera view or touches an object tagged Player.
 */
using UnityEngine;

//boss4bulletScript
public class boss4bulletScript : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () {
        PlayerController player = FindObjectOfType<PlayerController>();
        if (player != null)
        {
            Vector2 moveVec = (player.transform.position - transform.position).normalized;
            // The small force is applied every frame, so the pull builds up over time.
            GetComponent<Rigidbody2D>().AddForce(moveVec * 0.01f);
        }
	}

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Destroy(gameObject);
        }
    }
}
