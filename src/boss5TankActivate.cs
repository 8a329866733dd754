/*
 * Activates the boss5tank once, when the player reaches this object's x position or enters its
 * trigger. While the tank exists, it keeps respawners and camera following off. Once the tank is
 * gone, it turns both back on and destroys itself.
 */
using UnityEngine;

public class boss5TankActivate : MonoBehaviour {

	private bool m_playerFlag;							//		player position flag
	private bool m_Inititialize;						//		initialization flag
	private GameObject m_camera;
	public GameObject m_bossTank;						//		boss5Tank GameObject
	private bool m_bossTankIsLive;

	// Use this for initialization
	void Start () {
		m_bossTankIsLive = true;
		m_Inititialize = false;
		m_playerFlag = false;
		m_camera = GameObject.FindObjectOfType <CameraController>().gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_playerFlag == false) {
			if (GameObject.FindObjectOfType<PlayerController > ().transform.position.x >= this.gameObject.transform.position.x) {
				m_playerFlag = true;
			}
		}
		// Once the tank is gone, this stays false for the rest of this object's life.
		if (m_bossTank == null) {
			m_bossTankIsLive = false;
		}
		

		if (m_playerFlag == true) {
			if (m_Inititialize == false) {
				m_Inititialize = true;
				(m_bossTank.GetComponent<boss5tank>()).Active ();
			}

			RespawnEnemyRunner[] arr_respawnObject = GameObject.FindObjectsOfType<RespawnEnemyRunner>();

			if (arr_respawnObject != null) {
				for(int j = 0; j < arr_respawnObject.Length; j++) {
					arr_respawnObject[j].active(!m_bossTankIsLive);
				}
			}

			// Following resumes in the same frame the tank is found gone, just before this object
			// destroys itself.
			m_camera.GetComponent <CameraController> ().isFollowing = !m_bossTankIsLive;

			if (m_bossTank == null) {
				Destroy (this.gameObject);
			}
		}

	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player" && m_playerFlag == false) {
			m_playerFlag = true;
		}
	}
}
