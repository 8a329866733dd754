/*
 * A cannon part that opens and closes every 1.5 s, fires a three-shot spread once per opening, and
 * takes damage only while open. Update toggles the state first and then tries to shoot. Eight
 * valid hits call Die, which sets the animator's dead flag and removes the collider.
 */
using UnityEngine;

public class boss2CannonElement : MonoBehaviour {

	private int currentHealth;
	public GameObject basicProjectile;

	public Transform[] m_shootPoints;

	private bool m_isOpen;
	private float m_openClosedDelay;
	private float m_currentDelay;
	private Animator m_animator;
	private bool m_dead;
	private float[] m_shootAngle;
	private bool m_shoot;

	// Use this for initialization
	void Start () {
		m_shootAngle = new float[3];
		m_shootAngle [0] = 0.0f;
		m_shootAngle [1] = 45.0f;
		m_shootAngle [2] = -45.0f;

		currentHealth = 8;
		m_dead = false;
		m_isOpen = false;
		m_openClosedDelay = 1.5f;
		m_currentDelay = m_openClosedDelay;
		m_animator = GetComponent <Animator> ();
		m_shoot = false;
	}

	// Update is called once per frame
	void Update () {
		openClosedMode ();
		shoot ();
	}

	void shoot(){
		// Fires only once the delay has dropped below 1.25 s (1.5 / 1.2), which is 0.25 s after
		// opening; m_shoot limits this to one volley per opening.
		if ((m_shoot) && (m_isOpen) && (!m_dead) && (m_currentDelay < (m_openClosedDelay/1.2))) {
			m_shoot = false;
			Debug.Log(m_shootPoints.Length);
			// Only fires with exactly three shoot points, at z angles of 140, 180 and 220 degrees.
			if (m_shootPoints.Length == 3) {
				Instantiate (basicProjectile, m_shootPoints [0].position, Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, 140.0f));
				Instantiate (basicProjectile, m_shootPoints [1].position, Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, 180.0f));
				Instantiate (basicProjectile, m_shootPoints [2].position, Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, 220.0f));
			}
		}
	}

	void openClosedMode(){
		// The cannon starts closed with a full delay, so the first opening comes after 1.5 s.
		if (m_currentDelay <= 0) {
			m_currentDelay = m_openClosedDelay;
			m_isOpen = !m_isOpen;
			m_animator.SetBool ("open", m_isOpen);
			m_shoot = m_isOpen;
		}
		m_currentDelay -= Time.deltaTime;
	}

	public void TakeDamage(){
		// Uses the same window as shoot: hits while closed or in the first 0.25 s after opening
		// are ignored.
		if ((!m_dead) && (m_isOpen) && (m_currentDelay < (m_openClosedDelay/1.2))) {
			currentHealth--;
			if (currentHealth <= 0) {
				Die ();
			}
		}
	}

	public bool isDead(){
		return m_dead;
	}

	public void Die ()
	{
		if (!m_dead) {
			m_dead = true;
			m_animator.SetBool ("dead", m_dead);
			// Removing the collider stops further hits; the m_dead check makes repeated calls do
			// nothing.
			Destroy (GetComponent<BoxCollider2D> ());
		}
	}
}
