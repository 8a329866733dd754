/*
 * A wall that becomes active once the player passes a sensor point, then takes hits and explodes
 * after enough damage.
 */
using UnityEngine;

public class wallDeadScript : MonoBehaviour{

	// Use this for initialization
	public Transform m_playerSensore;
	public Transform m_player;
	Animator m_animator;
	bool m_create;
	/// <summary>
	/// Set to 5 in Start; five hits each take one point, and the sixth hit calls Die.
	/// </summary>
	int m_health;

	public Transform[] m_expPoints;
	public GameObject m_deathEffect;

	void Start () {
		m_health = 5;
		m_create = false;
		m_animator = GetComponent<Animator> ();
		PlayerController playerController = FindObjectOfType<PlayerController> ();
		if (playerController != null) {
			m_player = playerController.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// The player is searched for every frame until one is found.
		if (m_player == null) {
			PlayerController playerController = FindObjectOfType<PlayerController> ();
			if (playerController != null) {
				m_player = playerController.transform;
			}
		} else {
			// Status 1 is set on the activating frame and status 2 on every frame after it.
			if (m_create) {
				m_animator.SetInteger ("status", 2);
			} else {
				// Activation needs the player to be at or to the right of the sensor.
				if (m_playerSensore.transform.position.x <= m_player.position.x) {
					m_create = true;
					m_animator.SetInteger ("status", 1);
				}
			}	
		}
	
	}

	public void TakeDamage() {
		// Hits before activation are ignored.
		if (m_create) {
			if (m_health > 0) {
				Debug.Log ("takeDamage");
				m_health--;
			} else {
				Die ();
			}
		}
	}

	void Die() {

		// One death effect is spawned at the position and rotation of each explosion point before
		// the wall is removed.
		if (m_expPoints != null) {
			for (int i = 0; i < m_expPoints.Length; i++) {
				Instantiate (m_deathEffect, m_expPoints [i].position, m_expPoints [i].rotation);
			}			
		}
		Destroy (gameObject);
	}
}
