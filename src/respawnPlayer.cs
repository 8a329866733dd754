/*
 * Reports whether this respawn point can be used. It must be more than 2 units right of the left
 * border's collider edge and be visible to a camera. If a respawn sensor is set, its visibility
 * decides instead once this point is visible.
 */
using UnityEngine;

public class respawnPlayer : MonoBehaviour {
	private bool m_visible;
	public GameObject m_leftBorder;
	public GameObject m_rightBorder;
	public GameObject m_respawnSensore;
	// Use this for initialization
	void Start () {
		m_visible = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool isVisible(){
		if (m_leftBorder != null) {
			BoxCollider2D collider = m_leftBorder.GetComponent<BoxCollider2D>();
			if(collider != null){
				// Example: with the border's max x at 10, a point at x 11.5 gives 10 > 9.5 and is
				// rejected, while x 12.5 passes.
				if(collider.bounds.max.x > transform.position.x - 2.0f){
					return false;
				}
			}
		}
		if (m_respawnSensore != null) {
			if(m_visible){
				respawnSensore sensore = m_respawnSensore.GetComponent<respawnSensore>();
				if(sensore != null){
					// If the sensor object lacks the component, the point's own visibility is
					// returned below.
					return sensore.isVisible();
				}
			}
		}
		return m_visible;
	}

	void OnBecameVisible(){
		m_visible = true;
	}

	void OnBecameInvisible(){
		m_visible = false;
	}
}
