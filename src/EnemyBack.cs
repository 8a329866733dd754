/*
 * A hopping enemy aimed at the back-view player. Each frame it checks for ground, flips when the
 * wall sensor touches ground, and on the ground aims, may shoot and hops every 0.25 seconds; its
 * horizontal speed follows its facing sign. Trigger tags set m_shootDany, which blocks both
 * shooting and dying.
 */
using UnityEngine;

public class EnemyBack : MonoBehaviour {

	private bool onGround;
	public LayerMask ground;
	private Rigidbody2D myBody;
	private Animator myAnimator;
	public Transform m_leftSensore;
	public Transform m_groundSensore;
	private float m_sitDelay;
	private float m_currentSit;
	public float movespeed;
	public float jumpHeight;
	private bool m_onJumped;
	private bool reacted;

	//shoot variables
	
	private float m_shootAngle;
	
	private	Transform m_currentShootPoint;
	private Transform m_player;
	
	
	private int m_currentHealth;
	
	public GameObject m_basicProjectile;
	public GameObject deathEffect;
	private Quaternion m_rot;
	private bool m_dead;
	private bool m_deadEffect;
	private float m_shootDelayCounter;
	[SerializeField]
	private float m_shootDelay;
	private Animator m_animator;
	private bool m_shootDany;


	// Use this for initialization
	void Start () {

		m_animator = GetComponent<Animator> ();
		m_currentHealth = 1;
		// Overwrites any inspector value with 1.8.
		m_shootDelayCounter = m_shootDelay = 1.8f;
		m_player = FindObjectOfType<PlayerControllerBack> ().transform;
		m_shootAngle = 0;
		
		
		//inicializaca
		m_onJumped = false;
		onGround = false;
		m_sitDelay = 0.25f;
		myBody = GetComponent<Rigidbody2D> ();
		myAnimator = GetComponent<Animator> ();
		m_rot = new Quaternion(0, 0, 0, 0);
		m_deadEffect = false;
		m_dead = false;
		m_shootDany = false;
		
	}
	
	
	// Update is called once per frame
	void Update () {
		onGround = Physics2D.OverlapCircle (m_groundSensore.position, 0.1f, ground);
		if (Physics2D.OverlapCircle (m_leftSensore.position, 0.05f, ground)) {
			// Only x flips; y and z scale are forced to 1.
			transform.localScale = new Vector3 (-transform.localScale.x, 1, 1);
		}

		if (onGround) {
			CalculateDirection ();
			CalculateShootPoint ();
			Shoot ();
			m_onJumped = false;
			// m_currentSit starts at 0, so the first grounded frame hops at once.
			if (m_currentSit > 0) {
				m_currentSit -= Time.deltaTime;
			} else {
				myBody.velocity = new Vector2(myBody.velocity.x, jumpHeight);
				m_currentSit = m_sitDelay;
				m_onJumped = true;
			}
		}
		
		// The sign of localScale.x sets the direction of travel.
		myBody.velocity = new Vector2 (movespeed * transform.localScale.x, myBody.velocity.y);
		myAnimator.SetBool ("onGround", onGround);
		myAnimator.SetBool ("onJumped", m_onJumped);
	}

	private void Animate(){

	}

	private void CalculateDirection(){
		Vector2 direction = m_player.transform.position - transform.position;
		
		// Vector2.Angle is unsigned, from 0 to 180; when the player is to the right, the angle is
		// mirrored into 180–360, so 60 becomes 300.
		m_shootAngle = Vector2.Angle (transform.up, direction);
		
		if (m_shootAngle < 180f) {
			if ((m_player.transform.position.x >  transform.position.x)) {
				float angle = 180f - m_shootAngle;
				m_shootAngle = 180f + angle;
			}
		}
	}
	
	private void CalculateShootPoint(){
		m_currentShootPoint = transform;
		m_rot = Quaternion.Euler (transform.eulerAngles.x, transform.eulerAngles.y, m_shootAngle);
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "HieghtLayer") {
			// Collisions with these two tags set or clear the block on shooting and dying.
			m_shootDany = true;
		} else if(other.tag == "Box"){
			m_shootDany = false;
		}
	}
	
	private void Shoot(){
		// A scene-wide cap: no shot while two or more ProjectileEnemy objects exist anywhere.
		if (!m_shootDany && m_shootDelayCounter <= 0 && FindObjectsOfType<ProjectileEnemy>().Length < 2) {
			m_shootDelayCounter = m_shootDelay;
			Instantiate (m_basicProjectile, m_currentShootPoint.position, m_rot);
			
		}
		// Shoot runs only on grounded frames, so the cooldown only runs down on the ground.
		m_shootDelayCounter -= Time.deltaTime;
	}
	
	public void TakeDamage(){
		m_currentHealth--;
		// Health still drops while blocked, so with 1 health a blocked hit leaves 0 and the first
		// hit after the block clears kills.
		if (m_currentHealth <= 0 && !m_shootDany)
		{
			Die();
		}
	}
	
	public void Die()
	{
		m_dead = true;
		m_animator.SetBool ("dead", m_dead);
		if(deathEffect != null){
			Instantiate(deathEffect, transform.position, transform.rotation);
		}
		Destroy(this.gameObject);
	}
}
