/*
 * For 1.2 seconds it calls StageClear every frame. It then takes control of the player found at
 * Start and walks it toward the destination's x from either side. When the player arrives, it
 * triggers one jump, raises this sprite's sorting order, holds the player still, and loads
 * "textarea" after 1.5 more seconds.
 */
using UnityEngine;

public class Boss3Dead : MonoBehaviour {
	private GameObject m_player;
	public Transform m_playerExternalDist;
	private bool m_xPositionFinalDist;
	private bool m_movingLeft;
	private bool m_movingRight;
	private bool m_jump;
	private float m_delay;
	private float m_loadDelay;
	private float m_loadDelayCount;
	// Use this for initialization
	void Start () {
		m_loadDelay = 1.5f;
		m_loadDelayCount = 0;
		m_delay = 1.2f;
		m_jump = false;
		m_movingLeft = false;
		m_movingRight = false;
		// Needs a PlayerController in the scene when Start runs.
		m_player = FindObjectOfType<PlayerController>().gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_delay <= 0){
			playerControl();
		} else {
			levelStartScript levelStartScript = FindObjectOfType<levelStartScript>();

			if(levelStartScript != null){
				levelStartScript.StageClear();
			}
			m_delay -= Time.deltaTime;
		}
	}

	public void playerControl(){

		if (m_playerExternalDist != null) {
			
			if (!m_xPositionFinalDist) {
				
				m_player.GetComponent<PlayerController> ().ExternalManagementOn ();
				// The moving flags fix the direction, so an overshoot stops the player instead of
				// turning it back. For example, with the player at x=5 and the target at 3, it
				// moves left; at x=2.9 the first test fails and the second needs !m_movingLeft, so
				// the player stops.
				if (m_playerExternalDist.position.x < m_player.transform.position.x && !m_movingRight) {
					m_movingLeft = true;
					m_player.GetComponent<PlayerController> ().ExternalMoveLeft ();
				} else if (m_playerExternalDist.position.x > m_player.transform.position.x && !m_movingLeft) {
					m_movingRight = true;
					m_player.GetComponent<PlayerController> ().ExternalMoveRight ();
				} else {
					m_player.GetComponent<PlayerController> ().ExternalMoveStop ();
					m_xPositionFinalDist = true;
				}
			} else if (!(m_jump)) {
				m_jump = true;
				m_player.GetComponent<PlayerController> ().ExternalMoveJump ();
			} else if (m_jump) {
				this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 200;
				m_player.GetComponent<PlayerController> ().ExternalMoveStop();
				// The comparison is strict, so the level loads on the first frame after the count
				// passes 1.5 seconds.
				if(m_loadDelay < m_loadDelayCount){
					Application.LoadLevel ("textarea");
				} else {
					m_loadDelayCount += Time.deltaTime;
				}
			}
		}
	}
}
