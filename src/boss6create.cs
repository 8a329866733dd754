/*
 * Sets up the boss6 fight and ends the stage after it. When the player passes m_pointActivation,
 * Update switches respawners off and drives the camera through MoveMaxPositionX. On the frame
 * after that returns false, it clears all EnemyRunners and calls Initialise on boss6. From then
 * on, each frame waits for boss6 to be destroyed. Then playerControl walks the player right to
 * m_playerExternalDist, stops them, and loads "textarea" once 0.5 seconds have passed.
 */
using UnityEngine;

public class boss6create : MonoBehaviour {
	private GameObject m_camera; 		//		GameObject of Cameracontroller
	private GameObject m_player;		//		GameObject of player
	public Transform m_pointActivation;	//		initialize point
	public Transform m_cameraPoint;	//		camera target point
	private bool m_cameraPositionFinal;	//		camera is setting well at target
	public GameObject m_boss6;		//		boss6.prefab
	public Transform m_playerExternalDist;//		player target position for externalmanagement
	private bool m_xPositionFinalDist;//		player's position is enough referd to target position
	private bool m_visible;			//		camera can catch the target
	private bool m_cameraMove;		//		camera is on the way

	private float m_musicDelay;		// 		for delay clear time
	private float m_musicDelayCount;//		time to count

	// Use this for initialization
	void Start () {
		m_musicDelay = 0.5f;
		m_musicDelayCount = 0;

		m_cameraMove = false;
		m_visible = false;
		m_cameraPositionFinal = false;
		m_player = GameObject.FindObjectOfType <PlayerController>().gameObject;
		m_camera = GameObject.FindObjectOfType<CameraController> ().gameObject;
	}

	//		player go to target position with external
	public void playerControl(){
		// If either reference is missing, neither phase runs and the scene never changes.
		if (m_playerExternalDist != null && m_player != null) {
			if(m_xPositionFinalDist == false)
			{
				levelStartScript findClearObj = GameObject.FindObjectOfType<levelStartScript>();
				if(findClearObj != null)
				{
					findClearObj.StageClear();
				}

				m_player.GetComponent<PlayerController>().ExternalManagementOn();
				if(m_playerExternalDist.position.x > m_player.transform.position.x)
				{
					m_player.GetComponent<PlayerController>().ExternalMoveRight();
				} else {
					m_player.GetComponent<PlayerController>().ExternalMoveStop();
					m_xPositionFinalDist = true;
				}
			} else {
				if(m_musicDelay < m_musicDelayCount) {
					Application.LoadLevel("textarea");
				} else {
					m_musicDelayCount = m_musicDelayCount + Time.deltaTime;
				}
			}
		}
	}


	void Update () {

		// Runs every frame once setup is done; m_boss6 compares equal to null after boss6 destroys
		// its own object in Die.
		if(m_cameraPositionFinal == true){
			Debug.Log("::::::::::::::::::::::::::::");
			if(m_boss6 == null) {
				Debug.Log("== null");
				this.playerControl();
			} else {
				Debug.Log ("!= null");
			}
		}

		if (m_cameraPositionFinal != true) {
			if (m_camera != null && m_player != null) {
				if (m_pointActivation == null) {
				} else {
					if (m_player.transform.position.x >= m_pointActivation.position.x) {
						// Repeated every frame while the player is past the point and setup is not
						// finished.
						RespawnEnemyRunner[] arr_respawnObject = GameObject.FindObjectsOfType<RespawnEnemyRunner>();
						
						if (arr_respawnObject != null) {
							for(int j = 0; j < arr_respawnObject.Length; j++) {
								arr_respawnObject[j].active(false);
							}
						}
						
						if(m_cameraMove == false) {
							if (m_cameraPoint != null) {
								// The result is negated: a false return sets m_cameraMove, and the
								// next frame takes the else branch below.
								m_cameraMove = !m_camera.GetComponent<CameraController> ().MoveMaxPositionX ();
							} else {
								// Without m_cameraPoint, this only looks the camera up again, and
								// setup never moves on.
								m_camera = GameObject.FindObjectOfType<CameraController> ().gameObject;
							}
						} else {				
							// Set first, so the EnemyRunner cleanup and the boss Initialise run
							// only once.
							m_cameraPositionFinal = true;
							EnemyRunner[] arr = GameObject.FindObjectsOfType<EnemyRunner>();
							if (arr != null) {
								for(int j = 0; j < arr.Length; j++) {
									Destroy (arr[j].GetComponent<EnemyRunner>().gameObject);
								}
								
							}
							m_boss6.GetComponent<boss6>().Initialise();
						}
						
					}
				}
			} else {
				// If the camera or player is missing, both are looked up again and setup retries
				// next frame.
				PlayerController playerController = GameObject.FindObjectOfType <PlayerController>();
				if (playerController != null) {
					m_player = playerController.gameObject;
				}
				m_camera = GameObject.FindObjectOfType<CameraController> ().gameObject;
			}
		}
	}



	void OnBecameVisible() {
		m_visible = true;
	}
	
	void OnBecameInvisible() {
		m_visible = false;
	}

}
