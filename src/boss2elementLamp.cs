/*
 * A destructible lamp with ten health that loses one point per TakeDamage call until it dies;
 * other scripts poll isDead to learn when every lamp is out.
 */
using UnityEngine;

public class boss2elementLamp : MonoBehaviour {
    private Animator m_animator;
    private int m_currentHealth;
    private bool m_dead;
    // Use this for initialization
    void Start () {
        m_dead = false;
        m_currentHealth = 10;
        m_animator = GetComponent<Animator>();
	}
	
    public bool isDead()
    {
        return m_dead;
    }

	// Update is called once per frame
	void Update () {
        Animate();
	}

    private void Animate()
    {
        m_animator.SetBool("dead", m_dead);
    }

    public void TakeDamage()
    {
        if (!m_dead)
        {
            m_currentHealth--;
            if (m_currentHealth <= 0)
            {
                Die();
            }
        }
    }

    public void Die()
    {
        m_dead = true;
        // Removing the box collider stops further hits, and the animator gets the dead flag at
        // once rather than on the next Update.
        m_animator.SetBool("dead", m_dead);
        Destroy(GetComponent<BoxCollider2D>());
    }
}
