using UnityEngine;

/// <summary>
/// Tank that drives left to m_activateStopPoint and fires bursts there. After two bursts it drives
/// on, and once active it is destroyed when it leaves view.
/// </summary>
public class boss5tank : MonoBehaviour {

	private bool m_isActive;

	public Transform m_activateStopPoint;				//		for finding active point
	private Rigidbody2D m_myBody;							
	public GameObject m_gunTank;							
	private float m_moveSpeed;
	private BoxCollider2D m_boxCollider;

	public Transform m_shootPoint;						//		for shoot point
	public GameObject m_projectTile;					//		GameObject projectTile

	public Transform[] m_expPoints;						//		Transform objects for expolosion point

	private float m_oneShotDelay;						//		one shot time for cool time
	private float m_oneShotDelayCount;					//		time count for cool time

	private float m_shotSeriesDelay;					//		between series shot time for cool time
	private float m_shotSeriesDelayCount;				//		time count for cool time

	private int m_seriesCount;							//		count for series shot
	private int m_shotCount;							//		count for shot

	private float currentHealth;						//		current health
	private float maxHealth;							//		health is max value

	public GameObject m_deathEffect;					//		expolosion effect objectGameObject
	private Animator m_myAnimator;


	// Use this for initialization
	void Start () {
		m_myAnimator = this.GetComponent<Animator> ();
		// Die runs only on the hit after health reaches 0, so 21 hits destroy it.
		maxHealth = currentHealth = 20;
		m_oneShotDelay = 0.3f;
		m_shotSeriesDelay = 1.5f;
		m_oneShotDelayCount = 0;
		m_shotSeriesDelayCount = 0;
		m_boxCollider = this.GetComponent<BoxCollider2D> ();
		m_moveSpeed = 0.7f;
		m_myBody = this.GetComponent<Rigidbody2D> ();
		m_isActive = false;
	}

	private void Initialise(){
		EnemyRunner[] arr = GameObject.FindObjectsOfType<EnemyRunner>();
		if (arr != null) {
			for(int j = 0; j < arr.Length; j++) {
				// Activation clears every EnemyRunner so the fight starts without runners.
				Destroy (arr[j].GetComponent<EnemyRunner>().gameObject);
			}
			
		}
	}

	//		boss5Tank activation
	public void Active(){
		m_isActive = true;
		Initialise ();
	}

	//		brown state change the yellow
	//		yellow state chage to pink
	private void Animation(){
		bool yellow = false;
		bool brown = true;
		bool pink = false;
		// Worked with max 20: pink at 8 or less, yellow at 14 or less, brown above 14.
		if (currentHealth <= maxHealth * 0.4f) {
			yellow = false;
			brown = false;
			pink = true;		
		} else if (currentHealth <= maxHealth * 0.7f) {
			brown = false;
			yellow = true;		
		}
		m_myAnimator.SetBool ("brown", brown);
		m_myAnimator.SetBool ("yellow", yellow);
		m_myAnimator.SetBool ("pink", pink);
	}	

	//		shot to left side
	private void Shot(){
		// The burst starts after 1.5 s and fires a shot each time the 0.3 s gap passes. After
		// three shots, the next tick counts a finished burst and restarts the 1.5 s wait.
		if (m_shotSeriesDelayCount > m_shotSeriesDelay) {
			if (m_oneShotDelayCount > m_oneShotDelay) {
				m_oneShotDelayCount = 0;
				if (m_shotCount < 3) {
					Instantiate (m_projectTile, m_shootPoint.position, m_shootPoint.rotation);
					m_shotCount ++;
				} else {
					m_seriesCount ++;
					m_shotCount = 0;
					m_shotSeriesDelayCount = 0;
				}
			}
			m_oneShotDelayCount += Time.deltaTime;
		}
		m_shotSeriesDelayCount += Time.deltaTime;
	}

	//		move to left side
	private void Move(){
		// Velocity is scaled by localScale.x, so a positive scale drives left. After two finished
		// bursts (m_seriesCount >= 2) it drives on past the stop point.
		if (m_boxCollider.bounds.min.x > m_activateStopPoint.transform.position.x || m_seriesCount >= 2) {
			m_myBody.velocity = new Vector2 (-1f * m_moveSpeed * gameObject.transform.localScale.x, m_myBody.velocity.y);
			m_gunTank.GetComponent<Animator> ().SetBool ("down", false);
		} else {
			m_myBody.velocity = new Vector2 (0, m_myBody.velocity.y);
			m_gunTank.GetComponent<Animator> ().SetBool ("down", true);
			Shot();
		}
	}

	//		if you want boss activation, make is drive.
	//		otherwise nothing.
	void Update () {
		if (m_isActive == true) {
			Move();
			Animation ();
		}
	}

	//		instantiate for expolase and make them disappear
	private void Die() {
		if (m_deathEffect != null && m_expPoints != null) {
			for(int j = 0; j < m_expPoints.Length; j++) {
				Instantiate (m_deathEffect, m_expPoints[j].position, m_expPoints[j].rotation);
			}
			
		}
		Destroy (gameObject);
	}

	//		if damage, change the color. as blown > yello > pink
	public void TakeDamage() {
		if (m_isActive == true) {		
			if (currentHealth > 0) {
				currentHealth--;
			}
			else{
				Die ();
			}
		}

	}

	/// <summary>
	/// Only after activation, so a tank sitting off-screen before the fight is kept.
	/// </summary>
	void OnBecameInvisible() {
		if (m_isActive == true) {
			Destroy (gameObject);
		}
	}
}
