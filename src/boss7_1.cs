using UnityEngine;

/// <summary>
/// Cannon that toggles open and closed every 1.5 s while on screen, firing once in each open phase.
/// </summary>
public class boss7_1 : MonoBehaviour {

	private bool m_visible;
	private float m_delayOpenClose;
	private float m_delayOpenCloseCount;
	private Animator m_animator;
	private bool m_open;
	private bool m_shot;
	public Transform m_shootPoint;
	public GameObject m_projectile;
	public Transform[] m_expPoints;		//		Array of expolosion point
	public GameObject m_deathEffect;	//		expolosion effect objects
	private int m_health;

	// Use this for initialization
	void Start () {
		// Die runs only on the hit after health reaches 0, so 13 hits destroy it.
		m_health = 12;
		m_shot = false;
		m_open = false;
		m_animator = this.GetComponent<Animator> ();
		m_delayOpenClose = 1.5f;
	}
	
	// Update is called once per frame
	void Update () {

		// Off-screen the timer freezes and damage is ignored.
		if (m_visible == true) {
			if (m_delayOpenClose < m_delayOpenCloseCount) {		// when time count is up, open and close canon
				m_delayOpenCloseCount = 0;
				m_open = !m_open;
				m_shot = false;
			}
			// Worked with 1.5: the shot comes once the count passes 0.75 s into an open phase.
			// m_shot resets on each toggle.
			if (m_open == true && m_shot == false && m_delayOpenClose / 2 < m_delayOpenCloseCount) {
				this.Shot ();
			}
			m_delayOpenCloseCount += Time.deltaTime;
			Animation ();
		}
	}

	//		cannon shot option
	private void Shot(){
		m_shot = true;
		if (m_shootPoint != null) {
			Instantiate (m_projectile, m_shootPoint.position, m_shootPoint.rotation);
		}
	}

	//		animation option
	private void Animation(){
		m_animator.SetBool ("open", m_open);
	}

	//		boss7_1 is visible condition
	void OnBecameInvisible() {
		m_visible = false;
	}

	//		boss7_1 is visible condition
	void OnBecameVisible() {
		m_visible = true;
	}

	//		when the boss7_1 is attached, 12 damaged will die
	public void TakeDamage(){
		if (m_visible == true) {
			if (m_health > 0) {
				m_health --;
			} else {
				Die ();
			}
		}
	}

	//		boss7_1 die
	//		boss7_1 destroy self
	private void Die() {
		if (m_deathEffect != null) {
			Instantiate (m_deathEffect, this.transform.position, this.transform.rotation);
		}

		if (m_expPoints != null && m_deathEffect != null) {
			for(int j = 0; j < m_expPoints.Length; j++) {
				Instantiate (m_deathEffect, m_expPoints[j].position, m_expPoints[j].rotation);
			}
			
		}
		Destroy (this.gameObject);
	}

}
