using UnityEngine;

/// <summary>
/// A stone that shakes sideways for one second, then falls spinning and bounces once on each oneway
/// platform before dropping through it.
/// </summary>
public class StoneEnemy : MonoBehaviour {

	public LayerMask oneway;
	private bool m_onPlatform;
	private Vector2 m_botLeft, m_botRight;
	private float m_pixelSize;
	private float vsp;
	public float m_gravity;
	private int m_countJump;
	private float m_delayGravity;

	private float m_xMoveDelay;
	private float m_xMoveDelayCount;

	private float scaleDelay = 0.1f;
	private float countScaleDelay = 0f;
	private bool m_scaleDir;
	private BoxCollider2D m_boxCollider;

	void Start () {
		m_countJump = 0;
		m_pixelSize = 0.02f;
		m_delayGravity = 1f;
		m_scaleDir = false;
		// Three 1/40 s steps, about 0.075 s between sideways jolts.
		m_xMoveDelay = (1f / 40f) * 3;
		m_xMoveDelayCount = 0f;
	}
		
	void Update () {
		if (m_delayGravity > 0) {
			if (m_xMoveDelayCount >= m_xMoveDelay) {
				Vector2 direction = new Vector2(0.1f,0);

				if (m_scaleDir) {
					direction *= (-1);
				}
		
				m_xMoveDelayCount = 0;
				m_scaleDir = !m_scaleDir;
				// Alternating +0.1 and -0.1 keeps the stone jittering about its start position.
				transform.position = new Vector2 (transform.position.x + direction.x, transform.position.y);
			}
			m_xMoveDelayCount += Time.deltaTime;
			m_delayGravity -= Time.deltaTime;
		}
		else {
			if(m_boxCollider == null){
				m_boxCollider = GetComponent<BoxCollider2D> ();
			}
			else{
				// The collider stays off until the shake ends; enabling it here stops early
				// landings.
				m_boxCollider.enabled = true;
			}

			if (countScaleDelay >= scaleDelay){
				if(m_scaleDir){
					// Flipping x and y in turn fakes a rotation every 0.1 s.
					transform.localScale = new Vector3 (transform.localScale.x * (-1), transform.localScale.y, 1);
				}
				else{
					transform.localScale = new Vector3 (transform.localScale.x, transform.localScale.y * (-1), 1);
				}
				m_scaleDir = !m_scaleDir;
				countScaleDelay = 0f;
			}
			countScaleDelay += Time.deltaTime;



			CalculateBounds();

			//did we hit something below?
			m_onPlatform =  CheckCollision(m_botLeft, Vector2.down,     m_pixelSize,oneway) || 
				CheckCollision(m_botRight, Vector2.down,     m_pixelSize,oneway);

			//after a bounce, drop through this platform
			if (m_onPlatform && m_countJump >= 1) {
				// Moving two pixels down puts the ray origins below the platform, so the next
				// frame falls through it.
				transform.position = new Vector2( transform.position.x, transform.position.y - (m_pixelSize * 2));
				m_countJump = 0;
			} else if (m_onPlatform) {
				vsp = 0.06f;
				m_countJump++;
			}

			//if not on platform, apply gravity
			if(!m_onPlatform){
				vsp -= m_gravity * Time.deltaTime;
			}

			// check if vsp is enough to whole us down, and remain in the oneway
			if(vsp < 0 ) {
				if (CheckCollision (m_botLeft, Vector2.down, Mathf.Abs (vsp), oneway) ||
				   CheckCollision (m_botRight, Vector2.down, Mathf.Abs (vsp), oneway)) {
				
					float dist_left = CheckCollisionDistance (m_botLeft, Vector2.down, Mathf.Abs (vsp), oneway);
					float dist_right = CheckCollisionDistance (m_botRight, Vector2.down, Mathf.Abs (vsp), oneway);
					if (dist_left <= dist_right) {
						vsp = -dist_left;
					} else {
						vsp = -dist_right;
					}
				
					//move the stone all the way down
					transform.position = new Vector2 (transform.position.x, transform.position.y + vsp + (m_pixelSize / 2));
					vsp = 0;
				}
			}

			//move stone based on vsp
			transform.position = new Vector2 (transform.position.x, transform.position.y + vsp);
			Debug.Log ("onPlatform = " + m_onPlatform);
		}			
	}
	

	//Return true if we hit something
	bool CheckCollision (Vector2 raycastOrigin, Vector2 direction, float distance, LayerMask layer){
		return Physics2D.Raycast (raycastOrigin, direction, distance, layer);
	}

	//Returns how far we could move in the direction indicated, while remaining in the box, up to the distance provided.
	float CheckCollisionDistance (Vector2 raycastOrigin, Vector2 direction, float distance, LayerMask layer){

		int numberCollisions = 0;

		// Shortens the ray one pixel at a time until it misses; the result is capped at one pixel
		// minimum.
		while(Physics2D.Raycast (raycastOrigin, direction, distance, layer))
		{
			numberCollisions++;

			if(distance > m_pixelSize){
				distance -= m_pixelSize;
			}
			else{
				distance = m_pixelSize;
			}

			//This shouldn't be more than 3 or 4 runs.
			if(numberCollisions > 100){
				// Returns zero after 100 tries so the loop cannot spin forever.
				return 0f;
			}
		}
		return distance;
	}

	void CalculateBounds(){
		Bounds bounds = GetComponent<BoxCollider2D> ().bounds;
		m_botLeft = new Vector2(bounds.min.x, bounds.min.y);
		m_botRight = new Vector2(bounds.max.x, bounds.min.y);
	}

	void OnBecameInvisible() {
		Destroy (gameObject);
	}	
}
