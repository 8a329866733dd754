using UnityEngine;

public class boss7 : MonoBehaviour {

	public GameObject m_deathEffect;	//		expolosion effect gameobject
	private int m_health;				//		health is a count for collecting damaged
	public GameObject m_cannon1;		//		GameObject for cannon1
	public GameObject m_cannon2;		//		GameObject for cannon2
	public Transform[] m_expPoints;		//         Array from expolosion point

	// Use this for initialization
	void Start () {
		// Die runs only on the hit after health reaches 0, so 13 hits destroy it.
		m_health = 12;
	}


	// Update is called once per frame
	void Update () {
	
	}

	//		when boss7 is attaced, code for count from 12 to 0
	//		if health is 0, boss7 die
	public void TakeDamage(){
		if (m_health > 0) {
			m_health --;
		}
		else {
			Die();
		}
	}

	//		boss7 die
	//		destroy self and canon1, canon2
	private void Die() {
		// Cannons are destroyed with the body whatever their remaining health.
		if (m_cannon1 != null) {
			m_cannon1.GetComponent<boss7cannon>().Die();
		}
		if (m_cannon2 != null) {
			m_cannon2.GetComponent<boss7cannon>().Die();
		}
		if (m_deathEffect != null) {
			Instantiate (m_deathEffect, this.transform.position, this.transform.rotation);
		}
		if (m_expPoints != null && m_deathEffect != null) {
			for(int j = 0; j < m_expPoints.Length; j++) {
				Instantiate (m_deathEffect, m_expPoints[j].position, m_expPoints[j].rotation);
			}
			
		}
		Destroy (this.gameObject);
	}

}
