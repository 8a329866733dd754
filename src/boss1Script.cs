/*
 * Runs a boss fight with two alternating guns and a lamp whose destruction ends the fight. Once
 * the boss is visible, FixedUpdate asks the camera to move to its maximum x until that call
 * returns false. It then switches off every runner spawner and destroys all existing runners in a
 * single step. After that it fires the two guns in turn. Update watches for the lamp being
 * destroyed: it kills both guns and spawns death effects once, and on later frames playerControl
 * walks the player to a jump point, makes it jump, walks it to a final point and, after a short
 * delay, loads the "textarea" scene.
 */
using UnityEngine;

public class boss1Script : MonoBehaviour {

	public GameObject[] m_guns;
	public Transform[] m_shotPoints;
	private int m_currentGun;
	private bool m_visible;
	private float m_delayShot;
	private float m_delayShotCount;
	/// <summary>
	/// Decides which gun animates and fires in the next volley; it flips after every volley.
	/// </summary>
	private bool m_firstGunShoot;
	public GameObject m_projectile;

	private CameraController m_mainCamera;
	private bool m_cameraMove;
	/// <summary>
	/// Set when a volley's animations are triggered, so Shot fires the projectile on the following
	/// ShotGun call, one fixed step later.
	/// </summary>
	private bool m_shotFlag;
	private bool m_respawnActive;

	public GameObject m_boss1Lamp;
	public GameObject m_deathEffect;
	public Transform[] m_expPoints;
	private bool m_death;

	private GameObject m_player;
	public Transform m_playerExternalDist;
	public Transform m_playerExternalJumpPoint;

	private bool m_xPositionFinalDist;
	private bool m_xPositionJumpDist;

	private float m_musicDelay = .5f;
	private float m_musicDelayCount = 0f;

	void Start () {
		m_xPositionJumpDist = false;
		m_xPositionFinalDist = false;
		m_player = FindObjectOfType<PlayerController> ().gameObject;
		m_death = false;
		m_respawnActive = true;
		m_cameraMove = false;
		m_mainCamera = FindObjectOfType<CameraController> ();
		m_shotFlag = false;
		m_firstGunShoot = true;
		m_delayShot = 0.9f;
		m_visible = false;
		m_currentGun = 0;
	}
		
	/// <summary>
	/// Called every frame after the boss dies, and each call advances the scripted exit by one
	/// step. Example: while the player's x is less than the jump point's x it moves right. Once it
	/// reaches that point it jumps once, then moves right until it reaches the final point. After
	/// that, m_musicDelayCount counts past 0.5 s before the scene loads.
	/// </summary>
	public void playerControl(){
		if (m_playerExternalDist != null && m_player != null && m_playerExternalJumpPoint != null) {
			if (!m_xPositionFinalDist) {
				levelStartScript levelStart = FindObjectOfType<levelStartScript> ();
				if (levelStart != null) {
					levelStart.StageClear ();
				}
				// StageClear and ExternalManagementOn run on every call until the final point is
				// reached, not only once.
				m_player.GetComponent<PlayerController> ().ExternalManagementOn ();
				if (m_playerExternalJumpPoint.position.x > m_player.transform.position.x) {
					m_player.GetComponent<PlayerController> ().ExternalMoveRight ();
				} else {
					if (!m_xPositionJumpDist) {
						m_xPositionJumpDist = true;
						m_player.GetComponent<PlayerController> ().ExternalMoveJump ();
					} else {
						if (m_playerExternalDist.position.x > m_player.transform.position.x) {
							m_player.GetComponent<PlayerController> ().ExternalMoveRight ();
						} else {
							m_xPositionFinalDist = true;
						}
					}
				}
			} else {
				if (m_musicDelay < m_musicDelayCount) {
					Application.LoadLevel("textarea");
				} else {
					m_musicDelayCount += Time.deltaTime;
				}
			}
		}
	}

	void Update () {
		// A destroyed lamp compares equal to null in Unity; m_death makes this branch run only
		// once, after which the else branch takes over.
		if (m_boss1Lamp == null && (!m_death)) {
			if (m_guns != null) {
				// Indexes gun 0 and gun 1 directly, so at least two entries are expected.
				if (m_guns [0] != null) {
					m_guns [0].GetComponent<EnemyManager> ().Die ();
				}
				if (m_guns [1] != null) {
					m_guns [1].GetComponent<EnemyManager> ().Die ();
				}
			}

			if (m_expPoints != null) {
				for (int i = 0; i < m_expPoints.Length; i++) {
					if (m_deathEffect != null && m_expPoints [i] != null) {
						Instantiate (m_deathEffect, m_expPoints [i].position, m_expPoints [i].rotation);
					}
				}
			}
			m_death = true;
		}
		else if (m_death && m_boss1Lamp == null) {
			playerControl ();
		}
	}

	void FixedUpdate () {
		if (m_visible) {
			if (!m_cameraMove) {
				// Repeats each fixed step until MoveMaxPositionX returns false.
				m_cameraMove = !m_mainCamera.MoveMaxPositionX ();
			} else {
				if (m_respawnActive) {
					RespawnEnemyRunner[] respawnEnemyRunnerController = FindObjectsOfType<RespawnEnemyRunner> ();
					if (respawnEnemyRunnerController != null) {
						for (int i = 0; i < respawnEnemyRunnerController.Length; i++) {
							respawnEnemyRunnerController [i].active (false);
						}
						// The runner cleanup below runs in this same step, and shooting begins on
						// the next fixed step.
						m_respawnActive = false;
					}
				
					EnemyRunner[] runnerEnemys = FindObjectsOfType<EnemyRunner> ();
					if (runnerEnemys != null) {
						for (int i = 0; i < runnerEnemys.Length; i++) {
							if (runnerEnemys [i] != null) {
								Destroy (runnerEnemys [i].gameObject);
							}
						}
					}
				}
				else{
					ShotGun ();
				}
			}
		}	
	}		

	private void Shot(){
		m_shotFlag = false;
		// The int overload of Random.Range excludes the upper bound, so the speed is 4 or 5.
		float movespeed = Random.Range (4, 6);
		if (m_shotPoints != null && m_shotPoints.Length > 1) {
			// The flag has already been flipped in ShotGun, so when it is false the previous
			// volley animated gun 0 and the projectile leaves shot point 0.
			if (!m_firstGunShoot) {
				if (m_shotPoints [0] != null) {
					GameObject newProjectile = Instantiate (m_projectile, m_shotPoints [0].position, m_shotPoints [0].rotation);
					newProjectile.GetComponent<ProjectileEnemyWhaterShooter> ().movespeed = movespeed;
				}
			}
			else {
				if (m_shotPoints [1] != null) {
					GameObject newProjectile = Instantiate (m_projectile,m_shotPoints [1].position, m_shotPoints[1].rotation);
					newProjectile.GetComponent<ProjectileEnemyWhaterShooter> ().movespeed = movespeed;
				}
			}
		}
	}

	private void ShotGun(){
		if (m_shotFlag) {
			Shot ();
		}

		// Example: with m_delayShot 0.9 a volley starts once more than 0.9 s has accumulated;
		// inside FixedUpdate, Time.deltaTime is the fixed step.
		if (m_delayShot < m_delayShotCount) {
			m_delayShotCount = 0f;

			if (m_guns != null && m_guns.Length > 1) {
				if (m_guns [0] != null) {
					if (m_guns [0].GetComponent<Animator> () != null) {
						m_guns [0].GetComponent<Animator> ().SetBool ("shot", m_firstGunShoot);
					}
				}
				if (m_guns [1] != null) {
					if (m_guns [1].GetComponent<Animator> () != null) {
						m_guns [1].GetComponent<Animator> ().SetBool ("shot", !m_firstGunShoot);
					}
				}
				m_shotFlag = true;
				m_firstGunShoot = !m_firstGunShoot;	
			}
		}
		m_delayShotCount += Time.deltaTime;
	}

	void OnBecameInvisible() {
		m_visible = false;
	}

	void OnBecameVisible() {
		m_visible = true;
	}
}
