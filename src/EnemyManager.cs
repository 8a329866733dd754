/*
 * A generic damageable enemy. Its inspector health is copied into currentHealth at Start. Hits
 * count only while some camera renders the object, which OnBecameVisible and OnBecameInvisible
 * track. Reaching zero spawns the optional deathEffect and destroys the object.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        m_visible = false;
        currentHealth = health;
    }
    public int health;
    private int currentHealth;
    public GameObject deathEffect;

    private bool m_visible;

    // Update is called once per frame
    void Update () {        
    }

    public void TakeDamage()
    {
        // Hits that land while the enemy is off screen are ignored entirely.
        if (m_visible)
        {
            currentHealth--;
            if (currentHealth <= 0)
            {
                Die();
            }
        }
    }

    public void Die()
    {
        if (deathEffect != null)
        {           
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }

    private void OnBecameVisible()
    {
        m_visible = true;
    }
    private void OnBecameInvisible()
    {
        m_visible = false;
    }
}
