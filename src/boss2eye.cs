/*
 * An eye boss that stays still until every lamp in m_arrayLamp reports dead, then patrols sideways
 * and fires at the player. Each active frame CalculateDirection turns the player's offset into an
 * angle, CalculateShootPoint wraps it in m_rot, and Shoot spawns a projectile with that rotation
 * when its timer allows. Entering a Finish trigger flips localScale.x, which reverses the patrol.
 * Once active it dies after twenty hits, calling Die on every cannon in m_arrayCanon before
 * destroying itself.
 */
using UnityEngine;

//eyebossscript
public class boss2eye : MonoBehaviour {
    public bool m_active;
    private Animator m_animator;
    public Transform m_leftRange;
    public Transform m_rightRange;
    private Rigidbody2D m_myBody;
    private float movespeed;
    private float m_shootDelayCounter;
    private float m_shootDelay;
    private Transform m_player;
    private float m_shootAngle;
    private Quaternion m_rot;
    public GameObject m_Projectile;
    public GameObject deathEffect;
    public GameObject[] m_arrayLamp;
    public GameObject[] m_arrayCanon;
    private float m_currentHealth;
    private bool m_dead;

    // Use this for initialization
    void Start () {
        m_dead = false;
        m_currentHealth = 20;
        m_shootDelay = 1.8f;
        m_shootDelayCounter = 0f;
        m_animator = GetComponent<Animator>();
        m_player = FindObjectOfType<PlayerController>().transform;
        m_myBody = GetComponent<Rigidbody2D>();
        // About 1.7 units per second, the speed it had at 60 frames a second.
        movespeed = 100f / 60f;
        m_shootAngle = 0;
        m_rot = new Quaternion(0, 0, 0, 0);
    }

    private void Shoot()
    {
        // Fires only when the timer has run out and fewer than two ProjectileEnemy objects exist
        // in the scene; the timer keeps falling while blocked, so the next shot goes out as soon
        // as the count drops.
        if (m_shootDelayCounter <= 0 && FindObjectsOfType<ProjectileEnemy>().Length < 2)
        {
            m_shootDelayCounter = m_shootDelay;
            Instantiate(m_Projectile, transform.position, m_rot);
        }
        m_shootDelayCounter -= Time.deltaTime;
    }

    private void CalculateShootPoint()
    {
        m_rot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, m_shootAngle);
    }

    private void CalculateDirection()
    {
        Vector2 dirVec = (m_player.transform.position - transform.position);
        // Vector2.Angle gives an unsigned angle from 0 to 180, so the player's side is added
        // below: with the player to the right, 45 becomes 180 + (180 - 45) = 315, the same as -45.
        m_shootAngle = Vector2.Angle(transform.up, dirVec);
        if (m_shootAngle < 180)
        {
            if (m_player.transform.position.x > transform.position.x)
            {
                float angle = 180 - m_shootAngle;
                m_shootAngle = 180 + angle;
            }
        }
    }

    private void Animation()
    {
    }
	
	// Update is called once per frame
	void Update () {
        if (m_active)
        {
            GetComponent<SpriteRenderer>().sortingOrder = 14;
        }
        if (m_active)
        {
            // The sign follows localScale.x.
            m_myBody.velocity = new Vector2(movespeed * transform.localScale.x, 0);
            CalculateDirection();
            CalculateShootPoint();
            Shoot();
        }else
        {
            m_myBody.velocity = new Vector2(0, 0);
            // The loop breaks at the first lamp still alive, so m_active is set only when every
            // lamp including the last is dead; an empty array never activates it here.
            for (int x = 0; x < m_arrayLamp.Length; x++)
            {
                if (m_arrayLamp[x].GetComponent<boss2elementLamp>().isDead())
                {
                    if (x == m_arrayLamp.Length-1)
                    {
                        m_active = true;
                    }
                }else
                {
                    break;
                }
            }
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Finish")
        {
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
    }

    public void TakeDamage()
    {
        if (!m_dead && m_active)
        {
            m_currentHealth--;
            if (m_currentHealth <= 0)
            {
                Die();
            }
        }
    }

    private void Die()
    {
        for(int x = 0; x < m_arrayCanon.Length; x++)
        {
            m_arrayCanon[x].GetComponent<boss2CannonElement>().Die();
        }
        Destroy(GetComponent<CircleCollider2D>());
        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<BoxCollider2D>());
     
        if(deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        m_dead = true;
        Destroy(gameObject);
    }

}
