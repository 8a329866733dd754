/*
 * A destructible wall: TakeDamage counts hits down from 5, and the next hit once health is 0 calls
 * Die.
 */
using UnityEngine;

public class deadWallStaticScript : MonoBehaviour {
	private int m_health;
	public Transform[] m_expPoints;
	public GameObject m_deathEffect;
	// Use this for initialization
	void Start () {
		m_health = 5;	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void TakeDamage(){
		if (m_health > 0){
			Debug.Log("takeDamage");
			// Example: hits one to five lower health from 5 to 0; the sixth hit calls Die.
			m_health -= 1;
		}
		else{
			Die();
		}
	}

	void Die(){
		if (m_expPoints != null){
			for (int i = 0; i < m_expPoints.Length; i++) {
				Instantiate(m_deathEffect, m_expPoints[i].position, m_expPoints[i].rotation);
			}
		}
		Destroy(this.gameObject);
	}
}
