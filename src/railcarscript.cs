using UnityEngine;

/// <summary>
/// Cart that starts on player contact and bounces between walls, carrying the player along while
/// the player stands on it.
/// </summary>
public class railcarscript : MonoBehaviour {
	
	public Transform m_leftSensore;
	public Transform m_rightSensore;
	public LayerMask m_wall;
	private Rigidbody2D m_myBody;
	public float m_movespeed;
	private Collider2D m_playerCollider;
	public GameObject m_player;
	private float m_lastPositionX;
	private bool m_startMove;
	private Animator m_animator;
	private bool m_sensoreLeft;
	private bool m_sensoreRight;
	public visionSensore m_visionSensoreRight;
	public visionSensore m_visionSensoreLeft;
	// Use this for initialization
	void Start () {
		m_animator = GetComponent<Animator>();
		m_lastPositionX = transform.position.x;
		m_player = FindObjectOfType<PlayerController>().gameObject;
		if (m_player) {
		}
		// The sensor flag behind the starting direction is preset, so the wall behind the cart does
		// not flip it at the start.
		if (m_movespeed < 0.0f) {
			m_sensoreRight = true;
		}
		else{
			m_sensoreLeft = true;
		}
		m_myBody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_startMove) {
			if (Physics2D.OverlapCircle (m_leftSensore.position, 0.1f, m_wall)) {
				// Each flag stops repeated flips while the cart is still touching the same wall.
				if(!m_sensoreLeft){
					m_sensoreLeft = true;
					m_sensoreRight = false;
					m_movespeed *= -1;
				}
			}
			if (Physics2D.OverlapCircle (m_rightSensore.position, 0.1f, m_wall)) {
				if(!m_sensoreRight){
					m_sensoreRight = true;
					m_sensoreLeft = false;
					m_movespeed *= -1;
				}
			}
			// Multiplying by the x scale makes a mirrored cart move in its facing direction.
			m_myBody.velocity = new Vector2 (m_movespeed * transform.localScale.x, m_myBody.velocity.y);
			if(m_sensoreRight){
				// The player is carried only while the sensor on the leading side is seen.
				if(m_visionSensoreLeft.getVision()){
					MovingX();
				}
			}
			else if(m_sensoreLeft){
				if(m_visionSensoreRight.getVision()){
					MovingX();
				}
			}
			// Recorded after MovingX, so the player is shifted by exactly the x distance the cart
			// moved since the last frame.
			m_lastPositionX = transform.position.x;
			m_animator.SetBool("move", true);
		}
	}

	public void MovingX(){
		if (m_playerCollider != null) {
			// The player's feet must lie between the cart's bottom and top.
			if (m_playerCollider.bounds.min.y <= gameObject.GetComponent<BoxCollider2D>().bounds.max.y) {
				if(m_playerCollider.bounds.min.y > gameObject.GetComponent<BoxCollider2D>().bounds.min.y){
					// The player's collider must lie within the cart's width.
					if(m_playerCollider.bounds.min.x >= gameObject.GetComponent<BoxCollider2D>().bounds.min.x && 
					   m_playerCollider.bounds.max.x <= gameObject.GetComponent<BoxCollider2D>().bounds.max.x){
						m_player.transform.position = new Vector2 (m_player.transform.position.x + (transform.position.x - m_lastPositionX), m_player.transform.position.y);
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player") {
			m_startMove = true;
			m_playerCollider = other;
			Debug.Log("OnTriggerEnter2D");
		}
	}
}
