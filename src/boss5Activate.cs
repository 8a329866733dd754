/*
 * Starts the boss5 fight and, with m_nCameraFolow set, ends the stage afterwards. When the player
 * reaches this object's x position or enters its trigger, it activates the boss5 on m_bossTank
 * once. While the tank exists, it keeps enemy respawners and camera following switched off. Once
 * the tank is gone, it either hands the player to playerControl, which walks them right and then
 * loads "textarea", or switches respawners and following back on and destroys itself.
 */
using UnityEngine;

public class boss5Activate : MonoBehaviour {

	private bool m_playerFlag;							//		player position flag
	private bool m_Inititialize;						//		initialization flag
	private GameObject m_camera;
	public GameObject m_bossTank;						//		boss5Tank GameObject
	private bool m_bossIsLive;
	public bool m_nCameraFolow;
	public SpriteRenderer m_door1;
	public SpriteRenderer m_door2;
	public SpriteRenderer m_door3;
	public Transform m_playerExternalDist;
	private GameObject m_player;
	private bool m_xPositionFinalDist;

	/// <summary>
	/// Seconds to wait after the player reaches the target before the scene loads;
	/// m_musicDelayCount adds up Time.deltaTime toward it.
	/// </summary>
	private float m_musicDelay;
	private float m_musicDelayCount;

	// Use this for initialization
	void Start () {
		m_musicDelay = 1.5f;
		m_musicDelayCount = 0.0f;

		m_xPositionFinalDist = false;
		m_bossIsLive = true;
		m_Inititialize = false;
		m_playerFlag = false;
		m_camera = GameObject.FindObjectOfType <CameraController>().gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// Works alongside OnTriggerEnter2D: either one sets the flag, and nothing sets it back to
		// false.
		if (m_playerFlag == false) {
			if (GameObject.FindObjectOfType<PlayerController > ().transform.position.x >= this.gameObject.transform.position.x) {
				m_playerFlag = true;
			}
		}
		// With m_nCameraFolow set, Update returns here every frame after the tank is gone, so the
		// block below never runs again; the scene load ends this object instead.
		if (m_bossTank == null) {
			if (m_nCameraFolow == true) {
				if(m_door1 != null && m_door2 != null && m_door3 != null ){
					m_door1.sortingOrder = 0;
					m_door2.sortingOrder = 300;
					m_door3.sortingOrder = 300;
				}
				// Looked up each frame for playerControl; while no player exists, playerControl
				// does nothing.
				PlayerController playerController = GameObject.FindObjectOfType <PlayerController>();
				m_player = playerController != null ? playerController.gameObject : null;
				this.playerControl();
				return;
			} else {
				m_bossIsLive = false;
			}
		}
		

		if (m_playerFlag == true) {
			// Makes sure Active is called only once, on the first frame after the player arrives.
			if (m_Inititialize == false) {
				m_Inititialize = true;
				(m_bossTank.GetComponent<boss5>()).Active ();
			}

			RespawnEnemyRunner[] arr_respawnObject = GameObject.FindObjectsOfType<RespawnEnemyRunner>();

			if (arr_respawnObject != null) {
				for(int j = 0; j < arr_respawnObject.Length; j++) {
					// Passes false while the boss lives, so respawners only come back on once it
					// is gone.
					arr_respawnObject[j].active(!m_bossIsLive);
				}
			}

			m_camera.GetComponent <CameraController> ().isFollowing = !m_bossIsLive;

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

	public void playerControl(){
		if (m_playerExternalDist != null && m_player != null) {
			if(m_xPositionFinalDist == false)
			{
				levelStartScript findClearObj = GameObject.FindObjectOfType<levelStartScript>();
				if(findClearObj != null)
				{
					findClearObj.StageClear();
				}

				m_player.GetComponent<PlayerController>().ExternalManagementOn();
				// Moves the player right each frame until their x reaches the target's x, then
				// stops them and switches to the delay phase.
				if(m_playerExternalDist.position.x > m_player.transform.position.x)
				{
					m_player.GetComponent<PlayerController>().ExternalMoveRight();
				} else {
					m_player.GetComponent<PlayerController>().ExternalMoveStop();
					m_xPositionFinalDist = true;
				}
			} else {
				// The comparison is strict. At 60 fps the count gains about 0.0167 per frame, so
				// it passes 1.5 after about 91 frames.
				if(m_musicDelay < m_musicDelayCount) {
					Application.LoadLevel("textarea");
				} else {
					m_musicDelayCount = m_musicDelayCount + Time.deltaTime;
				}
			}
		}
	}
}
