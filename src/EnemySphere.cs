/*
 * An eight-hit target that waits 0.8 s, then opens and becomes damageable. After its last hit it
 * sets the animator's dead flag. 0.4 s later it calls Die on a DoorScript found in the scene,
 * once. The object itself is not destroyed here.
 */
using UnityEngine;

public class EnemySphere : MonoBehaviour
{
    private int m_currentHealth;
    private Animator m_animator;
    private bool m_isOpen;
    public GameObject deathEffect;
    private float m_animDelay;
    private float m_animDestroy;
    private bool m_dead;
    private bool m_deadEffect;
    // Use this for initialization
    void Start()
    {
        m_deadEffect = false;
        m_dead = false;
        m_animator = GetComponent<Animator>();
        m_currentHealth = 8;
        m_isOpen = false;
        m_animDelay = 0.8f;
        m_animDestroy = 0.4f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_dead)
        {
            if (m_animDelay > 0)
            {
                m_animDelay -= Time.deltaTime;
            }
            else
            {
                if (!m_isOpen)
                {
                    // Opening happens once, since nothing here sets m_isOpen back to false.
                    openClosedMode();
                }
            }
        }
        else
        {
            if (m_animDestroy > 0)
            {
                m_animDestroy -= Time.deltaTime;
            }
            else
            {
                if (!m_deadEffect)
                {
                    // m_deadEffect latches after this call, so later frames do not call the door's
                    // Die again.
                    FindObjectOfType<DoorScript>().Die();
                    m_deadEffect = true;
                }
            }
        }
    }

    private void openClosedMode()
    {
        m_isOpen = true;
        m_animator.SetBool("open", m_isOpen);
    }

    private void Animate()
    {
        m_animator.SetBool("open", m_isOpen);
        m_animator.SetBool("dead", m_dead);
    }

    public void TakeDamage()
    {
        // Hits before the sphere opens, or after it is dead, leave health unchanged.
        if (m_isOpen && !m_dead)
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
        m_animator.SetBool("dead", m_dead);
    }
}
