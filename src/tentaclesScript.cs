/*
 * While visible, cycles through the tentacle objects every m_delayFlame seconds. The current
 * tentacle's Animator gets "start" true along with the "long" flag, and all the others get "start"
 * false.
 */
using UnityEngine;

public class tentaclesScript : MonoBehaviour {
	private bool m_visible;
	public float m_delayFlame;
	private float m_delayFlameCount;
	private int m_currentTentacle;
	public int m_maxTentacle;
	public bool m_long;
	public GameObject[] m_tentacleObjects;
	// Use this for initialization
	void Start () {
		if(m_tentacleObjects != null){
			// The inspector value is replaced by the array length so the loop matches the array.
			m_maxTentacle = m_tentacleObjects.Length;
		}
		m_visible = false;
		m_delayFlameCount = 0.0f;
		// A zero delay counts as unset; the default is 0.6 seconds for short tentacles and 1.8
		// seconds for long ones.
		if (m_delayFlame == 0.0f) {
			if(!m_long){
				m_delayFlame = 0.6f;
			}
			else{
				m_delayFlame = 1.8f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(m_visible){
			// The counter starts at 0, so the first tentacle fires only after one full delay.
			if (m_delayFlame <= m_delayFlameCount) {
				m_delayFlameCount = 0.0f;
				for(int i = 0; i < m_maxTentacle; i++){
					if(i == m_currentTentacle){
						m_tentacleObjects[i].GetComponent<Animator>().SetBool("long", m_long);
						m_tentacleObjects[i].GetComponent<Animator>().SetBool("start", true);
					}
					else{
						m_tentacleObjects[i].GetComponent<Animator>().SetBool("start", false);
					}
				}
				// Example: with 3 tentacles the order is 0, 1, 2, 0 and so on.
				m_currentTentacle++;
				if(m_currentTentacle >= m_maxTentacle){
					m_currentTentacle = 0;
				}
			}
			m_delayFlameCount += Time.deltaTime;
		}
	}

	void OnBecameVisible(){
		m_visible = true;
	}
	
	void OnBecameInvisible(){
		m_visible = false;
	}
}
