/*
 * Tracks whether this object's renderer is seen by a camera and exposes that through GetVisible.
 * The value is false until the first OnBecameVisible.
 */
using UnityEngine;

public class maxCameraVisionLevel3 : MonoBehaviour {
	private bool m_visible;
	// Use this for initialization
	void Start () {
		m_visible = false;
	}

	public bool GetVisible(){
		return m_visible;
	}
	
	void OnBecameInvisible(){     
		m_visible = false;                       
	}
	
	void OnBecameVisible(){
		m_visible = true;
	}
}
