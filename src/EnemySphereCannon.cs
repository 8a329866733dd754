/*
 * Follows the same open-after-0.8 s, eight-hit pattern as a sphere target. Once open it aims at
 * the PlayerControllerBack object every frame and fires from its own position every 0.8 s, while
 * fewer than two ProjectileEnemy objects exist. Death sets the animator's dead flag and stops
 * aiming and firing. After death only the m_animDestroy countdown runs, and the object is not
 * destroyed here.
 */
using UnityEngine;

public class EnemySphereCannon : MonoBehaviour
{
    private int m_currentHealth;
    private Animator m_animator;
    private bool m_isOpen;
    public GameObject m_basicProjectile;
    public GameObject deathEffect;
    private float m_animDelay;
    private float m_animDestroy;
    private bool m_dead;
    private bool m_deadEffect;
    /// <summary>
    /// Never set in Start, so it keeps its default of 0.
    /// </summary>
    private float m_shootDelayCounter;
    private float m_shootDelay;

    private Quaternion m_rot;
    private float m_shootAngle;

    private Transform m_currentShootPoint;
    private Transform m_player;
    // Use this for initialization
    void Start()
    {
        m_player = FindObjectOfType<PlayerControllerBack>().transform;
        m_deadEffect = false;
        m_dead = false;
        m_animator = GetComponent<Animator>();
        m_currentHealth = 8;
        m_isOpen = false;
        m_animDelay = 0.8f;
        m_animDestroy = 0.4f;
        m_shootDelay = 0.8f;
        m_rot = new Quaternion(0, 0, 0, 0);
        m_shootAngle = 0;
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
                    // The opening frame neither aims nor fires. Because the counter starts at 0,
                    // the first shot goes out on the next frame.
                    openClosedMode();
                }
                else if (m_isOpen)
                {
                    CalculateDirection();
                    CalculateShootPoint();
                    Shoot();
                }
            }
        }
        else
        {
            if (m_animDestroy > 0)
            {
                m_animDestroy -= Time.deltaTime;
            }
        }
    }
    private void CalculateDirection()
    {
        Vector2 difVector = (m_player.transform.position - transform.position);
        m_shootAngle = Vector2.Angle(transform.up, difVector);
        if (m_shootAngle < 180)
        {
            if (m_player.transform.position.x > transform.position.x)
            {
                // Mirrors angles for a player on the right. For example, 40 becomes 320, turning
                // the projectile clockwise instead of counterclockwise.
                float buffer = 180 - m_shootAngle;
                m_shootAngle = 180 + buffer;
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

    private void CalculateShootPoint()
    {
        // Projectiles spawn at the cannon's own position; only the rotation varies.
        m_currentShootPoint = transform;
        m_rot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, m_shootAngle);
    }

    private void Shoot()
    {
        if ((m_shootDelayCounter <= 0) && (FindObjectsOfType<ProjectileEnemy>().Length < 2))
        {
            m_shootDelayCounter = m_shootDelay;
            Instantiate(m_basicProjectile, m_currentShootPoint.position, m_rot);
        }
        m_shootDelayCounter -= Time.deltaTime;
    }

    public void TakeDamage()
    {
        // Hits count only while open and alive, so it takes eight hits once opened.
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
