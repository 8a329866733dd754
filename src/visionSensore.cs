/*
 * Tracks whether this object's renderer is seen by a camera, for callers of getVision.
 */
using UnityEngine;

public class visionSensore : MonoBehaviour {

	private bool m_visible;
	// Use this for initialization
	void Start () {
		m_visible = false;
	}

	public bool getVision(){
		return m_visible;
	}
	
	void OnBecameVisible () {
		m_visible = true;
	}

	void OnBecameInvisible() {
		m_visible = false;
	}
}
