/*
 * Cycles the jaws through locked, opening, open and closing on a 2-second timer, and copies the
 * four flags to the animator each frame. Update runs Animation, then OpenClosed, then shoot. One
 * three-projectile spread fires from the collider's bottom edge per open phase, in its second
 * half. Hits count only while the jaws are open; after 25 of them it kills both arms and the
 * parent boss3Script, spawns the death effect and destroys itself.
 */
using UnityEngine;

public class Boss3Jaws : MonoBehaviour {
	private Animator m_animator;
	private bool m_open;
	private bool m_locked;
	private bool m_shoot;
	public GameObject m_Projectile;
	private bool m_opening;
	private bool m_closing;
	private float m_delayOpenClosed;
	private float m_countDelayOpenClosed;
	private BoxCollider2D m_bounds;
	public GameObject m_deathEffect;
	private float m_currentHealth;
	public GameObject m_leftArm;
	public GameObject m_rightArm;

	// Use this for initialization
	void Start () {
		m_currentHealth = 25;
		m_bounds = GetComponent<BoxCollider2D> ();
		m_delayOpenClosed = 2f;
		// The timer starts full, so the first opening comes after 2 seconds.
		m_countDelayOpenClosed = m_delayOpenClosed;
		m_animator = GetComponent<Animator> ();
		m_closing = false;
		m_opening = false;
		m_shoot = false;
		m_open = false;
		m_locked = true;
	}

	private void shoot(){

		// The counter runs down from 2, so a value below 1 means more than 1 second into the open
		// phase; m_shoot stops a second spread in the same phase.
		if (m_open && !(m_shoot) && m_locked == false && m_countDelayOpenClosed < m_delayOpenClosed / 2) {
			m_shoot = true;
			float y = transform.position.y;
			if(m_bounds != null){
				Debug.Log("m_bounds != null");
				y = m_bounds.bounds.min.y;
			}
			Vector3 vec = new Vector3(transform.position.x , y, transform.position.z);
			// Three projectiles spread at z angles 130, 180 and 230 degrees.
			Instantiate (m_Projectile, vec, Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, 130f));
			Instantiate (m_Projectile, vec, Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, 180f));
			Instantiate (m_Projectile, vec, Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, 230f));
		}
		// m_shoot is cleared outside the open state so that the next open phase can fire again.
		if (m_locked || m_closing || m_opening) {
			m_shoot = false;
		}

	}

	// Update is called once per frame
	void Update () {
		Animation ();
		OpenClosed ();
		shoot ();
	}

	private void Animation () {
		m_animator.SetBool ("open", m_open);
		m_animator.SetBool ("locked", m_locked);
		m_animator.SetBool ("opening", m_opening);
		m_animator.SetBool ("closing", m_closing);
	}

	private void OpenClosed(){
		// When the timer expires, open becomes closing and locked becomes opening. Opening and
		// closing last one frame, since the next frame turns them into open or locked, and the
		// timer resets only on expiry.
		if (m_countDelayOpenClosed <= 0) {
			m_countDelayOpenClosed = m_delayOpenClosed;
			if (m_open) {
				m_open = false;
				m_closing = true;
			} else if (m_locked) {
				m_locked = false;
				m_opening = true;
			}
		} else if (m_opening) {
			m_opening = false;
			m_open = true;
		} else if (m_closing) {
			m_closing = false;
			m_locked = true;
		}
		m_countDelayOpenClosed -= Time.deltaTime;
	}

	public void TakeDamage(){
		// Hits while the jaws are not open are ignored.
		if(m_open){
			m_currentHealth--;
			if (m_currentHealth <= 0)
			{
				Die();
			}
		}
	}

	public void Die()
	{
		// The arms and the parent boss are killed only when a death effect is assigned; otherwise
		// only this object is destroyed.
		if(m_deathEffect != null){
			float y = transform.position.y;
			if(m_bounds != null){
				y = m_bounds.bounds.min.y;
			}
			Vector3 vec = new Vector3(transform.position.x , y, transform.position.z);

			if(m_leftArm != null){
				m_leftArm.GetComponent<boss3ArmScript>().Die();
			}

			if(m_rightArm != null){
				m_rightArm.GetComponent<boss3ArmScript>().Die();
			}

			if(GetComponentInParent<boss3Script>() != null){
				GetComponentInParent<boss3Script>().Die();
			}

			Instantiate(m_deathEffect, vec, transform.rotation);
		}
		Destroy(this.gameObject);
	}
}
