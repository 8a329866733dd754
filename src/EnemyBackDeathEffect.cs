using UnityEngine;

/// <summary>
/// Launches the death effect upward at the given height on spawn.
/// </summary>
public class EnemyBackDeathEffect : MonoBehaviour {
	public float height;
	private int scale;
	// Use this for initialization
	void Start () {

		if (GetComponent<Rigidbody2D> () != null) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, height);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
