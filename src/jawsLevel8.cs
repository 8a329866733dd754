/*
 * While visible, toggles the jaws between open and closed every 1.5 seconds through the Animator's
 * "open" bool. It fires one projectile per open phase once half of that phase has passed.
 */
using UnityEngine;

public class jawsLevel8 : MonoBehaviour {
	private bool m_visible;
	private float m_delayOpenClose;
	private float m_delayOpenCloseCount;
	private Animator m_animator;
	private bool m_open;
	private bool m_shot;
	private GameObject m_currentProjectile;
	public GameObject m_projectile;
	// Use this for initialization
	void Start () {
		m_shot = false;
		m_open = false;
		m_animator = GetComponent<Animator>();
		m_delayOpenClose = 1.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_visible) {
			// Example: when the counter passes 1.5 seconds, the jaws open and the counter resets;
			// about 0.75 seconds later Shot fires.
			if(m_delayOpenClose < m_delayOpenCloseCount){
				m_delayOpenCloseCount = 0.0f;
				m_open = m_open ? false : true;
				// Clearing m_shot allows one shot in each new phase.
				m_shot = false;
			}
			if(m_open){
				if(!m_shot){
					if(m_delayOpenClose/2.0f < m_delayOpenCloseCount){
						Shot();
					}
				}
			}
			m_delayOpenCloseCount += Time.deltaTime;
			Animation();
		}
	}

	void Shot(){
		// A projectile spawns only after the previous one is gone. Otherwise m_shot stays false
		// and Shot is retried on each remaining frame of the open phase.
		if (m_currentProjectile == null){
			m_currentProjectile = Instantiate(m_projectile, transform.position, transform.rotation);
			m_shot = true;
		}
	}

	void Animation(){
		m_animator.SetBool("open", m_open);
	}

	void OnBecameInvisible(){
		m_visible = false;
	}
	
	void OnBecameVisible(){
		m_visible = true;
	}
}
