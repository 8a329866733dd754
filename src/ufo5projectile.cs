/*
 * Moves a boss projectile along three legs after a short delay: horizontally to a checkpoint, down
 * to another, then back the other way. Initilise supplies the checkpoints and side; the projectile
 * is destroyed once no boss5 exists or it leaves view.
 */
using UnityEngine;

public class ufo5projectile : MonoBehaviour {

	public bool m_left;

	Animator m_animator;

	/// <summary>
	/// Seconds to wait before moving, counted by m_delayStartCount, which starts at zero.
	/// </summary>
	float m_delayStart;
	float m_delayStartCount;
	Transform[] m_checkPoints;

	bool m_Initilise;
	bool m_startMove;
    
	bool m_checkpoint1;
	bool m_checkpoint2;

	Rigidbody2D m_myBody;

	// Use this for initialization
	void Start () {

        m_myBody = GetComponent<Rigidbody2D> ();
	
		m_checkpoint1= false;
		m_checkpoint2 = false;

		m_startMove = false;
		m_Initilise = false;
		m_delayStart = 0.2f;
		m_animator = GetComponent<Animator> ();
	}

	/// <summary>
	/// Checkpoints are stored only when not null; Move reads indices 0, 1 and 3, so the array needs
	/// at least four entries.
	/// </summary>
	public void Initilise(Transform[] checkPoints, bool left)
	{
		m_left = left;

		if (checkPoints != null) {
			m_Initilise = true;
			m_checkPoints = checkPoints;
		}
	}
	
	void StartMove() {
		// The count is checked before it grows, so movement starts on the first frame after 0.2
		// seconds have passed.
		if (m_delayStartCount >= m_delayStart) {
			m_startMove = true;
		}
		m_delayStartCount += Time.deltaTime;
	}

	/// <summary>
	/// Each leg runs at 6 units per second and ends by stopping the body once the target coordinate
	/// is reached or passed.
	/// </summary>
	void Move() {
		if (!m_checkpoint1) {
			if (m_left) {
				m_myBody.velocity = new Vector2 (-6.0f, 0);
				if (m_checkPoints [3].position.x >= gameObject.transform.position.x) {
					m_myBody.velocity = new Vector2 (0, 0);
					m_checkpoint1 = true;
				}
			} else {
				m_myBody.velocity = new Vector2 (6.0f, 0);
				if (m_checkPoints [0].position.x <= gameObject.transform.position.x) {
					m_myBody.velocity = new Vector2 (0, 0);
					m_checkpoint1 = true;
				}
			}
		} else if (!m_checkpoint2) {
			m_myBody.velocity = new Vector2 (0, -6.0f);
			if (m_checkPoints [1].position.y >= gameObject.transform.position.y) {
				m_myBody.velocity = new Vector2 (0, 0);
				m_checkpoint2 = true;
			}
		} else {
			// The final leg moves opposite to the first and has no end point.
			if (m_left) {
				m_myBody.velocity = new Vector2 (6.0f, 0);
			} else {
				m_myBody.velocity = new Vector2 (-6.0f, 0);
			}
		}
	}

	void Update () {
		// Without an Animator nothing here runs, including the check for the boss.
		if (m_animator != null) {
			m_animator.SetBool ("left", m_left);
			if (!m_startMove) {
				StartMove ();
			} else {
				if (m_checkPoints != null) {
					Move ();
				}
			}

			boss5 boss = GameObject.FindObjectOfType<boss5> ();
			if (boss == null) {
				Destroy (gameObject);
			}
		}
	}

	void OnBecameInvisible() {
		Destroy (gameObject);
	}
}
