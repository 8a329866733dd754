/*
 * Runs the boss-area sequence, driven each frame by Update. Once the player passes the activation
 * point, it switches off enemy respawners and scrolls the camera until
 * CameraController.MoveMaxPositionX returns false. On the next frame it removes existing runners
 * and starts both cannons. After m_boss7 is destroyed, playerControl reports stage clear, walks
 * the player right to a target x, then waits half a second before loading the "textarea" scene.
 * m_cameraPositionFinal separates the setup phase from the ending phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class boss7create : MonoBehaviour {
	private GameObject m_camera;
	private GameObject m_player;
	public Transform m_pointActivation;
	public Transform m_cameraPoint;
	/// <summary>
	/// Becomes true once the camera has stopped; from then on Update only watches for the boss's
	/// destruction.
	/// </summary>
	private bool m_cameraPositionFinal; 
	public Transform m_playerExternalDist;
	/// <summary>
	/// Set once the player reaches m_playerExternalDist; after that playerControl only counts the
	/// scene-load delay.
	/// </summary>
	private bool m_xPositionFinalDist;  
	public GameObject m_boss7;
	public GameObject m_cannon1;
	public GameObject m_cannon2;
	private bool m_visible;
	private float m_delaySecondCannon;
	private bool m_cameraMove;
	private CameraController m_mainCamera;
	private float m_musicDelay;
	private float m_musicDelayCount;
	// Use this for initialization
	void Start () {
		m_musicDelay = 0.5f;
		m_musicDelayCount = 0.0f;
		m_mainCamera = FindObjectOfType<CameraController>();
		m_cameraMove = false;
		m_delaySecondCannon = 0.3f;
		m_visible = false;
		m_cameraPositionFinal = false;
		m_player = FindObjectOfType<PlayerController>().gameObject;
		m_camera = FindObjectOfType<CameraController>().gameObject;
	}

	/// <summary>
	/// Called every frame once the boss is gone, so StageClear and ExternalManagementOn repeat on
	/// each frame of the walk. Example: player at x 10 with the target at x 14 keeps moving right
	/// until its x reaches 14, then stops.
	/// </summary>
	public void playerControl(){
		if (m_playerExternalDist != null && m_player != null) {
			if(!m_xPositionFinalDist){
				levelStartScript levelStart = FindObjectOfType<levelStartScript>();
				if(levelStart != null){
					levelStart.StageClear();
				}
				m_player.GetComponent<PlayerController>().ExternalManagementOn();
				if(m_playerExternalDist.position.x > m_player.transform.position.x){
					m_player.GetComponent<PlayerController>().ExternalMoveRight();
				}
				else{
					m_player.GetComponent<PlayerController>().ExternalMoveStop();
					m_xPositionFinalDist = true;
				}
			}
			else{
				// The comparison is strict, so the scene loads on the first frame after more than
				// 0.5 seconds have accumulated.
				if(m_musicDelay < m_musicDelayCount){
					Application.LoadLevel("textarea");
				}
				else{
					m_musicDelayCount += Time.deltaTime;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
			if (m_cameraPositionFinal) {
				if(m_boss7 == null){
					playerControl();
				}
				else{
				}
			}
		if (!m_cameraPositionFinal) {
			if (m_camera != null && m_player != null) {
				if (m_pointActivation == null){
					
				}
				else if(m_player.transform.position.x >= m_pointActivation.position.x){
					// This block runs every frame past the activation point, so respawners are
					// switched off again on each frame while the camera moves.
					RespawnEnemyRunner[] runners = FindObjectsOfType<RespawnEnemyRunner>();
					if(runners != null){
						for(int i = 0; i < runners.Length; i++){
							runners[i].active(false);
						}
					}
					if(!m_cameraMove){
						if(m_mainCamera != null){
							// Once MoveMaxPositionX returns false, m_cameraMove becomes true and
							// the cannons start on the following frame.
							m_cameraMove = !m_mainCamera.MoveMaxPositionX();
						}
						else{
							m_mainCamera = FindObjectOfType<CameraController>();
						}
					}
					else{
						// Setting this first keeps this branch to a single run.
						m_cameraPositionFinal = true;
						EnemyRunner[] runners1 = FindObjectsOfType<EnemyRunner>();
						if(runners1 != null){
							for(int i = 0; i < runners1.Length; i++){
								UnityEngine.Object.Destroy(runners1[i].GetComponent<EnemyRunner>().gameObject);
							}
						}
						if(m_cannon1 != null){
							m_cannon1.GetComponent<boss7cannon>().Initialise();
						}
						if(m_cannon2 != null){
							m_cannon2.GetComponent<boss7cannon>().Initialise();
						}
					}
				}
				else{
					
				}
			}
			else{
				// Searches again for the player and camera whenever either reference is missing.
				PlayerController playerController = FindObjectOfType<PlayerController>();
				if(playerController != null){
					m_player = playerController.gameObject;
				}
				m_camera = FindObjectOfType<CameraController>().gameObject;
			}
		}
	}

	void OnBecameVisible(){
		m_visible = true;
	}

	void OnBecameInvisible(){
		m_visible = false;
	}
}
