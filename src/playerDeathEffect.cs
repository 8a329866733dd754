/*
 * Launches the death effect facing the same way as the player, mirrored by the player's x scale.
 * It pushes the effect backwards and upward.
 */
using UnityEngine;

public class playerDeathEffect : MonoBehaviour {
	public float height;
	// Use this for initialization
	void Start () {
		float width = 1.0f;
		PlayerController destroPlayer = FindObjectOfType<PlayerController>();
		if (destroPlayer != null) {
			width = destroPlayer.transform.localScale.x;
			transform.localScale = new Vector3(width, 1.0f, 1.0f);
		}
		else{
			
		}
		if(GetComponent<Rigidbody2D>() != null){
			// Example: player x scale 1 gives velocity (-3, height), and -1 gives (3, height).
			// With no player found, width stays 1.
			GetComponent<Rigidbody2D>().velocity = new Vector2(-width * 3.0f, height);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
