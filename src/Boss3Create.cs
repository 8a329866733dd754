/*
 * Waits for the player to enter its trigger, then lifts the camera 0.1 units per frame while the
 * visible point reports visible; once it does not, or none is assigned, the level 3 boss spawns
 * here and this object destroys itself.
 */
using UnityEngine;

public class Boss3Create : MonoBehaviour {
	public GameObject m_camera;
	public GameObject m_boss3;
	private bool m_upCameraMovie;
	private float m_delay;
	public maxCameraVisionLevel3 m_visiblePoint;
	// Use this for initialization
	void Start () {
		m_delay = 1.2f;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_upCameraMovie){
			if(m_visiblePoint != null && m_visiblePoint.GetVisible()){
				// The step is per frame rather than per second, so the lift speed depends on frame
				// rate.
				m_camera.transform.position = new Vector3(m_camera.transform.position.x, m_camera.transform.position.y + 0.1f, m_camera.transform.position.z);
			} else {
				Instantiate(m_boss3, this.transform.position, this.transform.rotation);
				Destroy(this.gameObject);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			// Only the "Player" tag starts the sequence, and the flag is never reset.
			m_upCameraMovie = true;
		}
	}
}
