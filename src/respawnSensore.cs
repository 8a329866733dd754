using UnityEngine;

/// <summary>
/// Visibility flag for a respawn point to query.
/// </summary>
public class respawnSensore : MonoBehaviour {
	private bool m_visible;
	// Use this for initialization
	void Start () {
		m_visible = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool isVisible(){
		return m_visible;
	}

	void OnBecameVisible(){
		m_visible = true;
	}
	
	void OnBecameInvisible(){
		m_visible = false;
	}
}
