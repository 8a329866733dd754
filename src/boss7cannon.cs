using UnityEngine;

public class boss7cannon : MonoBehaviour {

	/// <summary>
	/// Status codes: 0 locked, 2 opening, 1 open, 3 closing, cycled 0, 2, 1, 3, 0. Worked: 1.8 +
	/// 0.2 + 1.8 + 0.2 makes one cycle about 4 s, plus frame overshoot.
	/// </summary>
	private int m_status;				//		animator current status setting

	private Animator m_animator;		//		gameObject of boss7cannon prefab's Animator

	public bool m_initialise;			//		for checking activation

	private float m_delayOpening;		//		between opened time delay
	private float m_delayOpeningCount;	//		between opened time count
	private float m_delayClosing;		//		between closed time delay
	private float m_delayClosingCount;	//		between closed time count
	private float m_delayOpen;			//		between open time delay
	private float m_delayOpenCount;		//		between open time count
	private float m_delayLock;			//		between closed time delay
	private float m_delayLockCount;		//		between closed time count. for sync

	private bool m_shot;				//		boss7cannon is shot condition. watch sprite animated

	public GameObject m_projectile;		//		boss7shotProjectTail prefab is shoting tools

	/// <summary>
	/// Counts down after Initialise before the cycle starts. Different values across cannons offset
	/// their cycles.
	/// </summary>
	public float m_startDelay;			//		sync
	private int m_health;				//		boss7cannon will die when 8 damaged
	public GameObject m_deathEffect;	//		expolosion effect gameObject

	// Use this for initialization
	void Start () {
		m_health = 8;
		m_delayClosing = 0.2f;
		m_delayOpening = 0.2f;
		m_delayOpen = 1.8f;
		m_delayLock = 1.8f;
		m_status = 0;
		m_animator = this.GetComponent<Animator> ();
	}

	//		for checking player's position is in the area of boss7cannon
	public void Initialise(){
		m_initialise = true;
	}

	//		case of closed state
	private void Locked(){
		if (m_status == 0) {
			if (m_delayLock < m_delayLockCount) {
				m_delayLockCount = 0;
				m_status = 2;
			}
			m_delayLockCount += Time.deltaTime;
		}
	}

	//		case of opened state
	private void Open(){
		if (m_status == 1) {
			if (m_delayOpen < m_delayOpenCount) {
				m_delayOpenCount = 0;
				m_status = 3;
			}
			m_delayOpenCount += Time.deltaTime;
		}
	}

	//		boss7cannon is closing
	private void Closing(){
		if (m_status == 3) {
			m_shot = false;
			if (m_delayClosing < m_delayClosingCount) {
				m_delayClosingCount = 0;
				m_status = 0;
			}
			m_delayClosingCount += Time.deltaTime;
		}
	}

	//		boss7cannon is opening
	private void Opening(){
		if (m_status == 2) {
			if (m_delayOpening < m_delayOpeningCount) {
				m_delayOpeningCount = 0;
				m_status = 1;
			}
			m_delayOpeningCount += Time.deltaTime;
		}
	}

	//		boss7cannon is shot
	private void Shot(){
		// Fires once per open phase after more than 0.9 s open. Closing clears m_shot for the next
		// cycle.
		if (m_status == 1 && m_delayOpen / 2 < m_delayOpenCount && m_shot == false) {
			m_shot = true;
			Instantiate(m_projectile, this.transform.position, this.transform.rotation);
		}
	}

	//		boss7cannon is activate condition
	void Update () {
		if (m_initialise == true) {
			if (m_startDelay <= 0) {
				Animation();
				// Each handler acts only in its own status. Open runs before Closing, so a switch
				// from 1 to 3 starts the closing count in the same frame.
				Open ();
				Opening ();
				Closing ();
				Locked ();
				Shot ();
			} else {
				m_startDelay -= Time.deltaTime;
			}
		}
	}

	//		boss7cannon is animate setting
	private void Animation(){
		m_animator.SetInteger ("status", m_status);
	}

	//		boss7cannon must be attached 8 times
	public void TakeDamage(){
		// Damage counts only while fully open. Die runs on the hit after health reaches 0, so 9
		// open hits destroy it.
		if (m_status == 1) {
			if (m_health > 0) {
				m_health --;
			} else {
				Die ();
			}
		}
	}

	//		boss7cannon is expolused
	public void Die() {
		if (m_deathEffect != null) {
			Instantiate (m_deathEffect, this.transform.position, this.transform.rotation);
		}
		Destroy (this.gameObject);
	}
}
