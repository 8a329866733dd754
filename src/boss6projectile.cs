using UnityEngine;

public class boss6projectile : MonoBehaviour {

	private Rigidbody2D myRigidBody;
	public float movespeed;
	public float spinningSpeed;

	// Use this for initialization
	void Start () {
		myRigidBody = GetComponent<Rigidbody2D> ();
	}

	/// <summary>
	/// Called straight after Instantiate, before Start has run, so each of Left and Right fetches
	/// the body itself. Impulses are relative to the projectile's rotation: sideways by movespeed
	/// and downward by half of it.
	/// </summary>
	public void Left(){
		myRigidBody = GetComponent<Rigidbody2D> ();
		myRigidBody.AddRelativeForce (Vector2.left * movespeed, ForceMode2D.Impulse);
		myRigidBody.AddRelativeForce (Vector2.down * movespeed/ 2,ForceMode2D.Impulse);
		myRigidBody.angularVelocity = spinningSpeed;
	}

	public void Right(){
		myRigidBody = GetComponent<Rigidbody2D> ();
		myRigidBody.AddRelativeForce (Vector2.right * movespeed, ForceMode2D.Impulse);
		myRigidBody.AddRelativeForce (Vector2.down * movespeed/ 2,ForceMode2D.Impulse);
		myRigidBody.angularVelocity = spinningSpeed;
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Also removes the parent, if it has one, so a wrapper object is not left behind.
	/// </summary>
	void OnBecameInvisible(){
		Destroy (this.gameObject);
		if (this.transform.parent != null) {
			Destroy(this.transform.parent.gameObject);
		}
	}

	//		when the prejectTile hit the player, it will be destory.
	//		or when the prejectTile hit the wall, it will be pushed upward.
	void OnTriggerEnter2D (Collider2D other){
		if (other.tag == "Player") {
			Destroy (this.gameObject);
		} else if (other.tag == "solid") {
			myRigidBody.AddForce (Vector2.up * movespeed/2, ForceMode2D.Impulse);
		}
	}
}
