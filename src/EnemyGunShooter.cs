/*
 * Fires a projectile from the shoot point about every 1.3 seconds while the renderer is visible,
 * and sets the "fire" animator bool only on the frame of a shot.
 */
using UnityEngine;

public class EnemyGunShooter : MonoBehaviour {
	public GameObject m_projectile;
	public Transform m_shootPoint;
	private bool m_fire;
	private float m_delayShoot;
	private float m_countDelayShoot;
	private Animator m_myAnimator;
	private bool m_visible;

	// Use this for initialization
	void Start () {
		m_visible = false;
		m_fire = false;
		m_delayShoot = 1.3f;
		m_myAnimator = GetComponent<Animator> ();
	}

	private void Shoot(){
		// The counter starts at 0 and advances only while visible, so the first shot comes once
		// more than 1.3 seconds of visibility have passed; going out of view pauses the count
		// rather than resetting it.
		if(m_countDelayShoot > m_delayShoot){
			Debug.Log("shoot");

			m_myAnimator.SetBool("fire", true);
			m_fire = true;
			m_countDelayShoot = 0;

			Instantiate(m_projectile, m_shootPoint.position, m_shootPoint.rotation);
		} else {
			m_myAnimator.SetBool("fire", false);
		}
		m_countDelayShoot += Time.deltaTime;
	}

	// Update is called once per frame
	void Update () {
		if (m_visible) {
						Shoot ();
				}
	}

	/// <summary>
	/// Unity calls these when the renderer becomes visible or invisible to any camera.
	/// </summary>
	void OnBecameVisible(){
		m_visible = true;
	}
	
	void OnBecameInvisible(){
		m_visible = false;
	}
}
