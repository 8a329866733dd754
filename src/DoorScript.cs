/*
 * When Die is called, it spawns each death effect at the explosion point with the same index and
 * removes the door 0.4 seconds later through the countdown in Update.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour {

	 public GameObject[] deathEffect;
	 public Transform[] explosionPoint;
	 private float m_maxX;
	 private float m_minX;
	 private float m_maxY;
	 private float m_minY;
	 private bool m_deadEffectFlag;
	 private float m_delayDeadEffect;

	// Use this for initialization
	void Start () {
		m_deadEffectFlag = false;
		m_delayDeadEffect = 0.4f;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_deadEffectFlag) {
			if(m_delayDeadEffect > 0){
				m_delayDeadEffect -= Time.deltaTime;
			} else {
				Destroy (this.gameObject);
			}
		}
	}

	public void Die(){
		// The arrays must match in length; otherwise nothing spawns and the flag stays false, so
		// the door is never destroyed. Two empty arrays set the flag with no effects.
		if(deathEffect != null && explosionPoint != null && deathEffect.Length == explosionPoint.Length){
			for(int i = 0; i < deathEffect.Length; i++){
				Instantiate(deathEffect[i], explosionPoint[i].position, explosionPoint[i].rotation);
			}
			m_deadEffectFlag = true;
		}
	}
}
