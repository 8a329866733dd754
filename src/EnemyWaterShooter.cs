/*
 * An enemy that acts only while visible and with the PlayerController above it. It then runs a 2.3
 * s cycle: a one-frame fire flag on the animator, one projectile about 0.256 s later, and its
 * BoxCollider2D enabled for about 1.04 s after each fire frame and disabled otherwise. If the
 * player reference is lost, it stays active and searches for a new PlayerController every frame.
 */
using UnityEngine;

public class EnemyWaterShooter : MonoBehaviour
{
    public GameObject m_projectile;
    public Transform m_shotPoint;
    private Animator m_myAnimator;
    private bool m_fire;
    private float m_delayShoot;
    /// <summary>
    /// Starts at 0, so the first projectile is spawned about 0.256 s into active time, before the
    /// first fire frame at 2.3 s.
    /// </summary>
    private float m_countDelayShoot;
    private int m_countShot;
    private float m_delayBoxColliderEnable;
    private float m_delayCountBoxColliderEnable;
    private BoxCollider2D m_boxCollider;

    private bool m_visible;

    private GameObject m_player;
    private bool m_active;
    // Use this for initialization
    void Start()
    {
        m_active = false;
        m_player = FindObjectOfType<PlayerController>().gameObject;
        m_visible = false;
        m_delayBoxColliderEnable = 1.04f;
        m_countShot = 0;
        m_fire = false;
        m_delayShoot = 2.3f;
        m_myAnimator = GetComponent<Animator>();
        m_boxCollider = GetComponent<BoxCollider2D>();
    }
    private void Shoot()
    {
        if (m_countDelayShoot > m_delayShoot)
        {
            Debug.Log("shoot");
            m_myAnimator.SetBool("fire", true);
            m_fire = true;
            m_countDelayShoot = 0;
            m_countShot = 0;
        }
        else
        {
            // m_fire is true for exactly one call; every other call clears both it and the
            // animator bool.
            m_fire = false;
            m_myAnimator.SetBool("fire", false);
        }
        // One projectile fires on the first frame past 2.3/9 ≈ 0.256 s after the fire frame.
        if ((m_countDelayShoot > (m_delayShoot / 9)) && (m_countShot == 0))
        {
            m_countShot++;
            Instantiate(m_projectile, m_shotPoint.position, m_shotPoint.rotation);
        }
        m_countDelayShoot += Time.deltaTime;
    }
    // Update is called once per frame
    void Update()
    {
        if (m_visible)
        {
            if (m_player != null)
            {
                // Active only while the player is strictly higher than this enemy.
                if (m_player.transform.position.y > transform.position.y)
                {
                    m_active = true;
                }
                else
                {
                    m_active = false;
                }
            }
            else
            {
                m_active = true;
                PlayerController playerController = FindObjectOfType<PlayerController>();
                if (playerController != null)
                {
                    m_player = playerController.gameObject;
                }
            }
            // When inactive, the timers pause and the collider keeps whatever state it last had.
            if (m_active)
            {
                Shoot();
                if (m_fire)
                {
                    m_delayCountBoxColliderEnable = m_delayBoxColliderEnable;
                }
                // The timer drops right after its reset, so the collider stays on for about 1.04
                // s. Before the first fire frame, the timer's default of 0 drops below zero and
                // the collider is off.
                m_delayCountBoxColliderEnable -= Time.deltaTime;
                if (m_delayCountBoxColliderEnable > 0)
                {
                    m_boxCollider.enabled = true;
                }
                else
                {
                    m_boxCollider.enabled = false;
                }
            }
        }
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
