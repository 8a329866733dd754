/*
 * Drives a hopping enemy that checks two ground-layer overlap sensors each frame. While grounded
 * it aims at the PlayerControllerBack object, may fire, and counts down a short sit before the
 * next jump. While airborne it moves at movespeed in the direction given by the sign of
 * localScale.x, and a hit on the side sensor flips that sign. CalculateDirection,
 * CalculateShootPoint and Shoot run in that order, because each uses the previous one's result.
 * Trigger contacts with tagged objects toggle m_shootDany, which blocks both shooting and death.
 */
using UnityEngine;

public class EnemyJumper : MonoBehaviour
{
    private bool onGround;
    public LayerMask ground;
    private Rigidbody2D myBody;
    private Animator myAnimator;
    public Transform m_leftSensore;
    public Transform m_groundSensore;
    private float m_sitDelay;
    private float m_currentSit;
    public float movespeed;
    public float jumpHeight;
    private bool m_onJumped;
    private bool reacted;
    private float m_shootAngle;
    private Transform m_currentShootPoint;
    private Transform m_player;
    private int m_currentHealth;
    public GameObject m_basicProjectile;
    public GameObject deathEffect;
    private Quaternion m_rot;
    private bool m_dead;
    private bool m_deadEffect;
    private float m_shootDelayCounter;
    private float m_shootDelay;
    private Animator m_animator;
    private bool m_shootDany;

    // Use this for initialization
    void Start()
    {
        m_animator = GetComponent<Animator>();
        m_currentHealth = 1;
        // The counter only falls while Shoot runs, which is only on grounded frames, so the first
        // shot waits 1.8 s of ground time.
        m_shootDelayCounter = m_shootDelay = 1.8f;
        m_player = FindObjectOfType<PlayerControllerBack>().transform;
        m_shootAngle = 0;

        m_onJumped = false;
        onGround = false;
        m_sitDelay = 0.25f;
        myBody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();

        m_rot = new Quaternion(0, 0, 0, 0);

        m_deadEffect = false;
        m_dead = false;
        m_shootDany = false;
    }

    // Update is called once per frame
    void Update()
    {
        onGround = Physics2D.OverlapCircle(m_groundSensore.position, 0.1f, ground);
        if (Physics2D.OverlapCircle(m_leftSensore.position, 0.05f, ground))
        {
            // Negating localScale.x mirrors the sprite and also flips the sign used as horizontal
            // speed below; y and z are reset to 1.
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
        if (onGround)
        {
            CalculateDirection();
            CalculateShootPoint();
            Shoot();
            m_onJumped = false;
            // m_currentSit starts at its default of 0, so the first grounded frame jumps at once.
            // Later jumps wait 0.25 s of grounded time.
            if (m_currentSit > 0)
            {
                m_currentSit -= Time.deltaTime;
            }
            else
            {
                myBody.velocity = new Vector2(myBody.velocity.x, jumpHeight);
                m_currentSit = m_sitDelay;
                // Stays true only on the frame the jump velocity is applied; the next grounded
                // frame clears it.
                m_onJumped = true;
            }
        }
        if (!onGround)
        {
            // Horizontal velocity is set only in the air, so on the ground the x speed is left to
            // the physics engine.
            myBody.velocity = new Vector2(movespeed * transform.localScale.x, myBody.velocity.y);
        }
        myAnimator.SetBool("onGround", onGround);
        myAnimator.SetBool("onJumped", m_onJumped);
    }
    private void Animate()
    {
        
    }
    private void CalculateDirection()
    {
        Vector2 difVector = (m_player.transform.position - transform.position);
        // Vector2.Angle is unsigned, 0 to 180 degrees, measured between the enemy's up axis and
        // the direction to the player.
        m_shootAngle = Vector2.Angle(transform.up, difVector);
        if (m_shootAngle < 180)
        {
            if (m_player.transform.position.x > transform.position.x)
            {
                // Mirrors the angle when the player is to the right. For example, 60 becomes 300,
                // so the Z rotation turns the projectile clockwise toward the right instead of
                // counterclockwise toward the left.
                float buffer = 180 - m_shootAngle;
                m_shootAngle = 180 + buffer;
            }
        }
    }
    private void CalculateShootPoint()
    {
        m_currentShootPoint = transform;
        m_rot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, m_shootAngle);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "HieghtLayer")
        {
            m_shootDany = true;
        }
        else if (other.tag == "Box")
        {
            m_shootDany = false;
        }
    }

    private void Shoot()
    {
        if (!m_shootDany)
        {
            // Fires only when the counter has reached zero and fewer than two ProjectileEnemy
            // objects exist in the whole scene.
            if ((m_shootDelayCounter <= 0) && (FindObjectsOfType<ProjectileEnemy>().Length < 2))
            {
                m_shootDelayCounter = m_shootDelay;
                Instantiate(m_basicProjectile, m_currentShootPoint.position, m_rot);
            }
        }
        // The counter keeps falling while shooting is blocked, so a shot goes out as soon as the
        // block lifts.
        m_shootDelayCounter -= Time.deltaTime;
    }

    public void TakeDamage()
    {
        m_currentHealth--;
        // Health is 1, so one hit kills unless m_shootDany is set, in which case the hit only
        // drives health below zero.
        if (m_currentHealth <= 0 && !m_shootDany)
        {
            Die();
        }
    }
    public void Die()
    {
        m_dead = true;
        m_animator.SetBool("dead", m_dead);
        if (deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
