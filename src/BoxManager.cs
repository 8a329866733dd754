using UnityEngine;

/// <summary>
/// Breakable box that loses one health point per hit.
/// </summary>
public class BoxManager : MonoBehaviour {
	public int health;
	private int currentHealth;

	public GameObject deathEffect;
	// Use this for initialization
	void Start () {
		// A health of zero or less breaks the box on its first hit.
		currentHealth = health;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void TakeDamage(){
		currentHealth--;
		if (currentHealth <= 0)
		{
			Die ();
		}
	}

	public void Die()
	{
		if(deathEffect != null){
			Instantiate(deathEffect, transform.position, transform.rotation);
		}
		Destroy(this.gameObject);
	}
}
