/*
 * While visible, spawns a stone at this position every 3.5 seconds, and the countdown pauses while
 * hidden. The counter starts at 0, so the first stone appears on the second visible frame, once
 * the counter has dropped below zero.
 */
using UnityEngine;

public class stoneRespawnScrpt : MonoBehaviour {
	public GameObject m_stone;
	private float m_delayRespawn;
	private float m_countDelayRespawn;
	private bool m_visible;
	// Use this for initialization
	void Start () {
		m_delayRespawn = 3.5f;
		m_countDelayRespawn = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_visible) {
			if (m_countDelayRespawn < 0.0f) {
				Instantiate(m_stone, transform.position, transform.rotation);
				m_countDelayRespawn = m_delayRespawn;
			}
			m_countDelayRespawn -= Time.deltaTime;
		}
	}
	
	void OnBecameVisible(){
		Debug.Log("onVisible");
		m_visible = true;
	}
	
	void OnBecameInvisible(){
		Debug.Log("onInvisible");
		m_visible = false;
	}
}
