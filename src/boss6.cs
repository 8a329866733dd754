using UnityEngine;

/// <summary>
/// Patrols between m_minPointX and m_maxPointX. At each edge it turns, jumps m_maxJump times,
/// shoots m_maxShot times, waits m_delayBeforeMove, then walks back across.
/// </summary>
public class boss6 : MonoBehaviour {

	public LayerMask ground;		//		for layer setting
	public LayerMask m_wall;		//		for layer setting
	private Rigidbody2D m_myBody;		//		rigidbody2D of boss6.prefab
	private Animator m_myAnimator;		//		animator of boss6.prefab

	public Transform m_groundSensor;		//		for checking is on the floor

	private bool m_onGround;		//		is on the floor
	public Transform m_maxPointX;	//		for checking is on the right side
	public Transform m_minPointX;	//		for checking is on the left side

	private GameObject m_player;	//		gameObject of PlayerController

	//		for animation checking parmeter
	private bool m_initialise;	
	private bool m_jump;
	private bool m_move;
	private bool m_stand;
	private bool m_shot;
	
	//		for setting count of jump and shot
	private int m_countJump;
	private int m_maxJump;
	private int m_countShot;
	private int m_maxShot;

	public int m_jumpHeight;		//		for setting jump height 

	//		delay between jump time each and between move and jump
	private float m_delayJump;		
	private float m_delayJumpCount;
	private float m_delayShot;		//		delay between shot time each and between move and jump
	private float m_delayShotCount;
	private float m_delayBeforeMove;	//		delay befor moving
	private float m_delayBeforeMoveCount;

	public GameObject m_projectile;		//		reference for boss6PrejectTail.prefab
	public GameObject m_shotPoint;		//		shotpoint
	private bool m_shotOne;				//		to display animation

	private float m_health;				//		boss animation have 8 cycle

	public Transform[] m_expPoints;		//		Array or Transform of expolosion point
	public GameObject m_deathEffect;	//		boss expolosion effect
	public GameObject m_door;			//		boss door 
	public GameObject m_solidBlock;


	// Use this for initialization
	void Start () {
		// Die runs only on the hit after health reaches 0, so 9 hits destroy it.
		m_health = 8;
		m_shotOne = true;
		m_delayBeforeMove = 0.8f;
		m_delayShot = 1.5f;
		m_delayJump = 1.2f;
		m_delayJumpCount = 0;
		m_maxJump = 3;
		m_maxShot = 3;
		m_countJump = 0;
		m_stand = true;
		m_jump = false;
		m_move = false;
		m_shot = false;
		m_initialise = false;
		m_player = GameObject.FindObjectOfType<PlayerController> ().gameObject;
		m_onGround = false;
		m_myBody = this.GetComponent <Rigidbody2D> ();
		m_myAnimator = this.GetComponent <Animator> ();
	}

	public void Initialise(){
		m_initialise = true;
	}

	//		boss6 prefab move left
	private void Move(){
		m_move = true;
		m_jump = false;
		m_stand = false;
		m_shot = false;
		// Vertical velocity is zeroed while walking. A positive localScale.x walks left.
		m_myBody.velocity = new Vector2 (-2f * gameObject.transform.localScale.x, 0);
	}

	//		boss6 prefab shot from side to side;
	private void Shot(){

		// Worked with m_delayShot 1.5: the wind-up pose runs from 0.75 to about 0.88 s. The
		// projectile fires once between about 1.15 and 1.36 s, guarded by m_shot. After 1.5 s the
		// cycle resets and one shot is counted. Frames in the first two branches advance the count
		// twice.
		if (m_delayShot / 2 < m_delayShotCount && m_delayShotCount < m_delayShot / 1.7f) {
			Debug.Log ("shot/2");
			m_shotOne = false;
			m_move = false;
			m_jump = false;
			m_stand = false;
			m_shot = true;
			m_delayShotCount += Time.deltaTime;
		} else if (m_delayShot / 1.3f < m_delayShotCount && m_delayShotCount < m_delayShot / 1.1f && m_shot == true) {
			m_shot = false;
			m_delayShotCount += Time.deltaTime;
			// The direction follows the scale sign: positive scale faces left, matching Move.
			if(gameObject.transform.localScale.x > 0)
			{
				Instantiate(m_projectile, m_shotPoint.transform.position, m_shotPoint.transform.rotation).GetComponent<boss6projectile>().Left();
			} else {
				Instantiate(m_projectile, m_shotPoint.transform.position, m_shotPoint.transform.rotation).GetComponent<boss6projectile>().Right();
			}
		} else if (m_delayShot < m_delayShotCount) {
			m_move = false;
			m_jump = false;
			m_stand = true;
			m_shot = false;
			m_delayShotCount = 0;
			m_countShot ++;
		}
		m_delayShotCount += Time.deltaTime;
	}

	//		boss6 takes damage while active
	public void TakeDamage(){
		if (m_initialise == true) {
			if (m_health > 0) {
				Debug.Log ("takeDamage");
				m_health --;
			} else {
				Die ();
			}
		}
	}

	//		boss6 explodes, opens the door and removes the solid block
	private void Die(){
		// Ignored before Initialise. Door sorting order 0 and the disabled block collider open the
		// way out.
		if (m_initialise == true) {
			if (m_expPoints != null) {
				for(int j = 0; j < m_expPoints.Length; j++) {
					Instantiate (m_deathEffect, m_expPoints[j].position, m_expPoints[j].rotation);
				}
			}
			if (m_door != null) {
				m_door.GetComponent<SpriteRenderer> ().sortingOrder = 0;
			}
			if (m_solidBlock != null) {
				m_solidBlock.GetComponent<BoxCollider2D> ().enabled = false;
			}
			Destroy (this.gameObject);
		}
	}

	void Update () {
		if (m_initialise == true) {
			if(m_player == null){
				PlayerController playerController = GameObject.FindObjectOfType <PlayerController>();
				if(playerController != null){
					m_player = playerController.gameObject;
				}
			}
			
			//		if boss jumep or drop top to the ground

			m_onGround = Physics2D.OverlapCircle(m_groundSensor.position, 0.08f, ground);
			if(!m_onGround) {	//when boss6 prefab is in the air
				m_move = false;
				m_jump = true;
				m_stand = false;
				m_shot = false;
			}
			if(m_onGround && m_move == false && m_shot == false) {	//when boss6 prefab landed
				m_jump = false;
				m_stand = true;
				m_shot = false;
			}

			//		boss6 playing condition
			if(m_onGround) {	//	boss6 prefab is on the ground
				//		side condition
				//		 left, right
				//		boss6 prefab turns to the other side when the left and right line.

				if(this.transform.position.x <= m_minPointX.transform.position.x){

					// Flips only while still facing into the edge, so it turns once per arrival
					// instead of every frame.
					if(this.transform.localScale.x > 0) {
						this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
						m_move = false;
						m_jump = false;
						m_stand = true;
						m_shot = false;
					}
				}
				else if(this.transform.position.x >= m_maxPointX.transform.position.x) {
					if(this.transform.localScale.x < 0) {
						this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
						m_move = false;
						m_jump = false;
						m_stand = true;
						m_shot = false;
					}
				}

				//		when the boss6 prefab is out of the line, his velocity setting to 0.
				if(this.transform.position.x < m_minPointX.transform.position.x || this.transform.position.x > m_maxPointX.transform.position.x) {
					m_myBody.velocity = new Vector2(0, m_myBody.velocity.y);
				}

				//		boss6 prefab repeat jump in the middel of left and right sidelines.
				if(m_countJump < m_maxJump && (this.transform.position.x < m_minPointX.transform.position.x || this.transform.position.x > m_maxPointX.transform.position.x)) {
					// Resetting this during each phase makes the 0.8 s wait before walking begin
					// after the last shot.
					m_delayBeforeMoveCount = 0;
					if(m_delayJump < m_delayJumpCount) {
						m_delayJumpCount = 0;
						Debug.Log("m_countJump = " + m_countJump);
						m_countJump ++;
						m_myBody.velocity = new Vector2(0, m_jumpHeight);
					}
					else{
						m_delayJumpCount += Time.deltaTime;
					}
				}
				//		boss6 prefab repeat shot in the middel of left and right sidelines.
				else if(m_countShot < m_maxShot && (this.transform.position.x < m_minPointX.transform.position.x || this.transform.position.x > m_maxPointX.transform.position.x)) {
					Debug.Log("m_countShot = " + m_countShot);
					m_delayBeforeMoveCount = 0;
					Shot ();
				}
				else {
					//when the boss6 prefab delaytime is out
					if(m_delayBeforeMove < m_delayBeforeMoveCount){
						Move();

						//boss6 prefab activate condition of jump, shot to zero
						if(this.transform.position.x >= m_minPointX.position.x) {
							if(this.transform.position.x <= m_maxPointX.position.x) {
								m_countJump = 0;
								m_countShot = 0;
							}
						}
					}
					//		boss6 prefab at delaytime
					m_delayBeforeMoveCount += Time.deltaTime;
				}
			}
			Animation();
		}
	}

	//		boss6 prefab animation inforamtion
	private void Animation(){
		m_myAnimator.SetBool ("jump", m_jump);
		m_myAnimator.SetBool ("move", m_move);
		m_myAnimator.SetBool ("stand", m_stand);
		m_myAnimator.SetBool ("shot", m_shot);
	}
}
