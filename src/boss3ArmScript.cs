/*
 * A boss arm that aims at the player every frame from the fifth part in m_partArm, shoots at most
 * once every 2.4 seconds, and spawns a death effect at each part when its twenty health points run
 * out. Update runs direction, rotation and shot in that order, so each shot uses this frame's
 * angle.
 */
using UnityEngine;

public class boss3ArmScript : MonoBehaviour{
    public GameObject[] m_partArm;
    public GameObject deathEffect;
    private int m_currentHealth;
    public GameObject m_Projectile;
    private float m_shootDelayCounter;
    private float m_shootDelay;
    private Transform m_player;
    private float m_shootAngle;
    private Quaternion m_rot;

    // Use this for initialization
    void Start() {
        m_currentHealth = 20;
        m_shootDelay = 2.4f;
        // Starting the counter at the full delay holds the first shot back for 2.4 seconds.
        m_shootDelayCounter = m_shootDelay;
        m_player = FindObjectOfType<PlayerController>().transform;
        m_shootAngle = 0;
        m_rot = new Quaternion(0, 0, 0, 0);
    }

    // Update is called once per frame
    void Update() {
        CalculateDirection();
        CalculateShootPoint();
        Shoot();
    }

    public void TakeDamage()
    {
        // Only the hit that brings health to zero calls Die, so later hits in the same frame do not.
        m_currentHealth--;
        if (m_currentHealth == 0)
        {
            Die();
        }
    }

    public void Die()
    {
        if (deathEffect != null)
        {
            for (int x = 0; x < m_partArm.Length; x++)
            {
                Instantiate(deathEffect, m_partArm[x].transform.position, m_partArm[x].transform.rotation);
            }
        }
        Destroy(gameObject);
    }

    private void Shoot()
    {
        if (m_shootDelayCounter <= 0 && FindObjectsOfType<ProjectileEnemy>().Length < 2)
        {
            
            m_shootDelayCounter = m_shootDelay;
            // Index 4 means m_partArm needs at least five entries; the shot also waits while two
            // or more ProjectileEnemy objects exist.
            Instantiate(m_Projectile, m_partArm[4].transform.position, m_rot);
        }
        m_shootDelayCounter -= Time.deltaTime;
    }

    private void CalculateShootPoint()
    {
        m_rot = Quaternion.Euler(m_partArm[4].transform.eulerAngles.x, m_partArm[4].transform.eulerAngles.y, m_shootAngle);
    }

    private void CalculateDirection()
    {
        Vector2 dirVec = (m_player.transform.position - m_partArm[4].transform.position);
        m_shootAngle = Vector2.Angle(m_partArm[4].transform.up, dirVec);
        // The unsigned 0 to 180 angle becomes 360 minus itself when the player is right of the arm
        // part, so 30 becomes 330.
        if (m_shootAngle < 180)
        {
            if (m_player.transform.position.x > m_partArm[4].transform.position.x)
            {
                float angle = 180 - m_shootAngle;
                m_shootAngle = 180 + angle;
            }
        }
    }
}
