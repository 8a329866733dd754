/*
 * Replaces the back-view player with a player prefab at the same position and rotation and lowers
 * its jumpHeight to 0.11. Once the head object is gone, each frame moves the player through a
 * fixed exit. The player walks left to the destination's x, waits one frame, then rises at one
 * unit per second with the elevation tube up to the head's starting height, and finally "textarea"
 * loads. The flags keep the stages in order across frames.
 */
using UnityEngine;

public class Boss4Script : MonoBehaviour {
	public GameObject m_player;
	public GameObject m_head;
	public Transform m_playerExternalDist;
	private bool m_playerExternal;
	private bool m_xPositionFinalDist;
	private float m_yPositionValueFinalDist;
	private bool m_yPositionFinalDist;
	private bool m_addRigidBody;
	public GameObject m_elevationTube;

	// Use this for initialization
	void Start () {
		m_yPositionFinalDist = false;
		m_yPositionValueFinalDist = 0;
		if (m_head != null){
			// Target height for the rise; it stays 0 if no head is assigned.
			m_yPositionValueFinalDist = m_head.transform.position.y;
		}
		m_xPositionFinalDist = false;
		m_addRigidBody = false;
		m_playerExternal = false;

		GameObject backPlayer = FindObjectOfType<PlayerControllerBack> ().gameObject;
		// m_player is overwritten here with the scene instance, which playerControl steers.
		m_player = Instantiate (m_player, backPlayer.transform.position, backPlayer.transform.rotation);
		m_player.GetComponent<PlayerController> ().jumpHeight = 0.11f;
		Destroy (backPlayer);
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing scripted happens while the head still exists.
		if (m_head == null) {
			if(!m_playerExternal) {
			}
			m_playerExternal = true;
			playerControl();
		}
	}

	public void playerControl(){
		
		if (m_playerExternalDist != null) {
			
			if (!(m_xPositionFinalDist)) {
				m_player.GetComponent<PlayerController> ().ExternalManagementOn ();
				// The player walks left only; once it is level with or past the destination, it
				// stops and the stage is latched.
				if (m_playerExternalDist.position.x < m_player.transform.position.x) {
					m_player.GetComponent<PlayerController> ().ExternalMoveLeft ();
				} else {
					m_player.GetComponent<PlayerController> ().ExternalMoveStop ();
					m_xPositionFinalDist = true;
				}
			} else if (!(m_addRigidBody)) {
				// Only sets the flag, so the rise begins on the following frame.
				m_addRigidBody = true;
			} else if (m_player.transform.position.y < m_yPositionValueFinalDist) {
				// Moves one world unit per second regardless of frame rate.
				m_player.transform.position = new Vector3 (m_player.transform.position.x, m_player.transform.position.y + 1 * Time.deltaTime, m_player.transform.position.z);
				if (m_elevationTube != null) {
					m_elevationTube.transform.position = new Vector3 (m_elevationTube.transform.position.x, m_elevationTube.transform.position.y + 1 * Time.deltaTime, m_elevationTube.transform.position.z);
					m_elevationTube.GetComponent<SpriteRenderer> ().sortingOrder = 15;
				}
			} else {
				// Called on every frame once the target height is reached, until the scene
				// switches.
				Application.LoadLevel ("textarea");
			}
		}
	}
}
