/*
 * Faces the effect away from the player and throws it: the x velocity is -scale*3 and the y
 * velocity is height.
 */
using UnityEngine;

public class EnemyDeathEffect : MonoBehaviour {
	public float height;
	private int scale;
	// Use this for initialization
	void Start () {
		// The int cast truncates before the multiply, so any gap under 1 unit gives 0; for
		// example, 0.6 becomes 0, while 2.4 becomes 2000 and clamps to 1.
		scale = Mathf.Clamp ((int)(FindObjectOfType<PlayerController> ().transform.position.x - transform.position.x) * 1000, -1, 1);
		if (scale != 1 && scale != -1) {
			// Fallback for small gaps: comparing positions directly gives -1 when the player is to
			// the left.
			if (FindObjectOfType<PlayerController> ().transform.position.x < transform.position.x) {
				scale = -1;
			} else {
				scale = 1;
			}
		}
		transform.localScale = new Vector3(scale, 1, 1);
		if (GetComponent<Rigidbody2D> () != null) {
			GetComponent<Rigidbody2D>().velocity = new Vector2 (- scale * 3, height);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
