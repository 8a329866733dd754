/*
 * Spawns runner enemies from this object's position in timed bursts while the camera's x lies
 * inside the current start/stop window and the spawner is on screen or flagged to spawn unseen.
 * Each Update first calls isActive, which steps through the start/stop point pairs as the camera
 * advances, and then runs two countdowns: one between single spawns and one pause between bursts
 * that grows after each burst. Other scripts can shut the spawner off through active(false), and
 * isActive respects that from then on. No runner is created while more than five exist, but the
 * burst still counts that attempt.
 */
using UnityEngine;

public class RespawnEnemyRunner : MonoBehaviour {

	public BoxCollider2D m_BoxColliderBotBorder;
	public GameObject m_RunnerObject;
	public float m_delayRunner;
	public bool m_shooterFlag = false;
	/// <summary>
	/// Countdown to the next spawn inside a burst; it is reset to m_delayRunner after every spawn
	/// attempt, whether or not a runner was created.
	/// </summary>
	private float m_delayCountRunner;
	
	public float m_cycleDelay;
	/// <summary>
	/// Pause before a burst may start; it is never set in Start, so it begins at 0 and the first
	/// burst starts at once.
	/// </summary>
	private float m_cycleCountDelay;

	public int m_countOnCycle;
	private int m_countOnCycleCurrent;
	private int m_iteration;

	private float m_cameraHelfHeight;

	public bool m_invisibleFlag = false;
	private bool m_visible;
	private bool m_active;
	/// <summary>
	/// Set by active(false) so that isActive, which rewrites m_active every frame, cannot turn the
	/// spawner back on when the camera enters a window.
	/// </summary>
	private bool m_switchedOff;

	public Transform[] m_StartPointsActive;
	public Transform[] m_StopPointsActive;
	/// <summary>
	/// Index of the current start/stop pair; it only ever increases.
	/// </summary>
	private int m_indexPointsActive = 0;

	private CameraController m_cameraController;

	void Start () {
		m_cameraController = FindObjectOfType<CameraController>();
		m_indexPointsActive = 0;

		m_active = true;
		m_visible = false;
		m_iteration = 0;
		m_countOnCycleCurrent = 0;
		m_delayCountRunner = m_delayRunner;
	}

	/// <summary>
	/// Setting m_active alone would be overwritten by isActive on the next Update, so m_switchedOff
	/// is what makes switching off last.
	/// </summary>
	public void active(bool active){
		m_active = active;
		m_switchedOff = !active;
	}

	private int countEnemeyRunnerOnWorld(){
		EnemyRunner[] e = FindObjectsOfType<EnemyRunner> ();
		if (e != null) {
			return e.Length;
		}
		return 0;
	}

	/// <summary>
	/// With six runners in the scene this returns false; with five it returns true.
	/// </summary>
	private bool needEnemyRunners(){
		bool genarate = true;
		if (countEnemeyRunnerOnWorld () > 5) {
			genarate = false;
		}
		return genarate;
	}

	private void isActive(){
		if (m_cameraController != null) {
			// Example: camera x 10, start 5, stop 20 gives active. Camera x 25 with a further pair
			// moves the index on and stays inactive for this frame, and the next pair is tested on
			// the next frame. Past the last pair, or before its start, the spawner is inactive.
			if (m_StartPointsActive != null && m_StopPointsActive != null && m_StartPointsActive.Length >= (m_indexPointsActive + 1) && m_StartPointsActive [m_indexPointsActive] != null) {
				if (m_StartPointsActive [m_indexPointsActive].position.x < m_cameraController.transform.position.x && m_StopPointsActive [m_indexPointsActive].position.x > m_cameraController.transform.position.x) {
					m_active = !m_switchedOff;
				} else if (m_StopPointsActive [m_indexPointsActive].position.x < m_cameraController.transform.position.x && m_StartPointsActive.Length > m_indexPointsActive + 1) {
					m_indexPointsActive++;
					m_active = false;
				} else if (m_StopPointsActive [m_indexPointsActive].position.x < m_cameraController.transform.position.x || m_StartPointsActive [m_indexPointsActive].position.x > m_cameraController.transform.position.x) {
					m_active = false;
				}
			}
		} else {
			m_cameraController = FindObjectOfType<CameraController> ();
		}
	}

	void Update () {
		isActive ();

		if (m_active) {
			if ((m_visible) || (m_invisibleFlag)) {
				
				if (m_cycleCountDelay <= 0) {
					if (m_delayCountRunner <= 0) {

						if (needEnemyRunners ()) {
							GameObject newEnemyRunner = Instantiate (m_RunnerObject, transform.position, transform.rotation);
							if (newEnemyRunner != null) {
								// Only the x scale is copied, so a spawner with negative x scale
								// produces a mirrored runner.
								newEnemyRunner.transform.localScale = new Vector3 (transform.localScale.x, 1, 1);
								newEnemyRunner.GetComponent<EnemyRunner> ().m_shooter = m_shooterFlag;
							}
						}
						m_delayCountRunner = m_delayRunner;
						m_countOnCycleCurrent++;
					}
					// Runs on the same frame as the reset above, so the first gap is one frame
					// shorter than m_delayRunner.
					m_delayCountRunner -= Time.deltaTime;
				}
				m_cycleCountDelay -= Time.deltaTime;

				// Example: with m_cycleDelay 2, the pause after the first burst is 3 s and after
				// the second is 4 s, because m_iteration is added.
				if (m_countOnCycleCurrent >= m_countOnCycle) {
					m_iteration++;
					m_countOnCycleCurrent = 0;
					m_cycleCountDelay = m_cycleDelay + m_iteration;
				}

				if (m_BoxColliderBotBorder != null) {
					// Destroys the spawner once it sits at or below the lowest y of the border
					// collider; this is checked only while it is active and visible or flagged.
					if (gameObject.transform.position.y <= m_BoxColliderBotBorder.bounds.min.y) {
						Destroy (gameObject);
					}
				}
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
