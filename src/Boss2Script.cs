/*
 * Replaces the back-view player with a fresh player prefab at the same position and rotation,
 * carries over its weapon type, and starts the boss music. Once the eye object is gone, each frame
 * drives the player through a scripted exit. The player walks left until it reaches the
 * destination's x, waits one frame, then rises at one unit per second along with the elevation
 * tube up to the eye's starting height, and finally the "textarea" scene loads. The boolean flags
 * record progress, so these stages run strictly in order across frames.
 */
using UnityEngine;

public class Boss2Script : MonoBehaviour {
	public GameObject m_player;
	public GameObject m_eye;
	public Transform m_playerExternalDist;
	private bool m_playerExternal;
	private bool m_xPositionFinalDist;
	/// <summary>
	/// Target height for the final rise, read once in Start from the eye's y; it stays 0 if no eye
	/// is assigned.
	/// </summary>
	private float m_yPositionValueFinalDist;
	private bool m_yPositionFinalDist;
	private bool m_addRigidBody;
	public GameObject m_elevationTube;

	// Use this for initialization
	void Start () {
		m_yPositionFinalDist = false;
		m_yPositionValueFinalDist = 0;
		if (m_eye != null){
			m_yPositionValueFinalDist = m_eye.transform.position.y;
		}
		// Default weapon handed to the new player when no back-view controller component is found.
		int weaponType = 3;

		m_xPositionFinalDist = false;
		m_addRigidBody = false;
		m_playerExternal = false;

		GameObject backPlayer = FindObjectOfType<PlayerControllerBack>().gameObject;

		Debug.Log ("before");
		if(backPlayer != null){
			PlayerControllerBack playerBack = backPlayer.GetComponent<PlayerControllerBack>();
			if(playerBack != null){
				weaponType = playerBack.GetWeaponType();
			}
		}

		// m_player holds the prefab until here and is then overwritten with the scene instance,
		// which playerControl steers.
		m_player = Instantiate(m_player, backPlayer.transform.position, backPlayer.transform.rotation);
		if(m_player != null){
			m_player.GetComponent<PlayerController>().ChangeWeapon(weaponType);
		}
		// The old player is destroyed only after its position, rotation and weapon have been read.
		Destroy(backPlayer);

		levelStartScript lss = FindObjectOfType<levelStartScript>();

		if(lss != null){
			lss.BossMusic();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The eye being destroyed is the only trigger; until then the player is left alone.
		if (m_eye == null) {
            if(!m_playerExternal) {
			}
			m_playerExternal = true;
            Debug.Log("playerExternal");
            playerControl();
		} else {
            Debug.Log ("update != null");
		}
	}

	public void playerControl(){

		if (m_playerExternalDist != null) {

			if (!(m_xPositionFinalDist)) {

				// StageClear is called on every frame of the walk, not just once.
				levelStartScript levelStartScript = FindObjectOfType<levelStartScript>();
				
				if(levelStartScript != null){
					levelStartScript.StageClear();
				}

				m_player.GetComponent<PlayerController> ().ExternalManagementOn ();
				// The player walks left while the destination lies to its left; once it is level
				// with or past the destination, it stops and the stage is latched.
				if (m_playerExternalDist.position.x < m_player.transform.position.x) {
					m_player.GetComponent<PlayerController> ().ExternalMoveLeft ();
				} else {
					m_player.GetComponent<PlayerController> ().ExternalMoveStop ();
					m_xPositionFinalDist = true;
				}
			} else if (!(m_addRigidBody)) {
				// This branch only sets the flag, so the rise starts one frame later.
				m_addRigidBody = true;
			} else if (m_player.transform.position.y < m_yPositionValueFinalDist) {
				// 1 * Time.deltaTime gives one world unit per second; at 60 fps that is about
				// 0.0167 per frame.
				m_player.transform.position = new Vector3 (m_player.transform.position.x, m_player.transform.position.y + 1 * Time.deltaTime, m_player.transform.position.z);
				if (m_elevationTube != null) {
					m_elevationTube.transform.position = new Vector3 (m_elevationTube.transform.position.x, m_elevationTube.transform.position.y + 1 * Time.deltaTime, m_elevationTube.transform.position.z);
					m_elevationTube.GetComponent<SpriteRenderer> ().sortingOrder = 15;
				}
			} else {
				// Reached on every frame once the player is at or above the target height, until
				// the scene change takes effect.
				Application.LoadLevel ("textarea");
			}
		}
	}
}
