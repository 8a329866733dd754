/*
 * A turret that stays closed until, while visible, its collider lies far enough inside the camera
 * view. The test is against a vertical line when m_downMoving is set and against the right screen
 * edge otherwise. It then opens, becomes damageable and aims at the PlayerController. Aim is
 * quantised into direction codes, and the animated direction steps one code per call toward the
 * target. The turret fires only when the shown direction equals the target, every 0.4 s, while
 * fewer than three ProjectileEnemy objects exist in the scene.
 */
using UnityEngine;

public class EnemyTurret : MonoBehaviour
{
    private int m_currentHealth;

    private bool m_visible;

    public GameObject basicProjectile;
    public Transform[] shootPoints;

    private Transform m_player;
    private Animator m_animator;
    private float m_shootDelay;

    private int m_currentDirrection;

    private bool m_isOpen;

    private float m_shootAngle;
    private int m_shootDirrection;

    private Transform m_currentShootPoint;
    private Quaternion rot;

    private float m_nextAnimDelayCounter;
    private float m_animDelay;

    private float m_shootDelayCounter;

    public GameObject m_deathEffect;

    private bool m_rightVisionFlag;

    public bool m_downMoving;
    private bool m_downVisionFlag;

    // Use this for initialization
    void Start()
    {
        m_downVisionFlag = false;
        m_rightVisionFlag = false;
        m_shootDirrection = 0;
        m_currentDirrection = 0;
        m_currentHealth = 8;
        m_isOpen = false;
        m_player = FindObjectOfType<PlayerController>().transform;
        m_animator = GetComponent<Animator>();
        m_shootDelay = 0.4f;
        m_shootAngle = 0;
        m_nextAnimDelayCounter = 0;
        m_animDelay = 0;
        // The counter only falls on frames where the direction matches, so the first shot waits
        // 0.8 s of such frames.
        m_shootDelayCounter = m_shootDelay * 2;
        rot = new Quaternion(0, 0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_player != null)
        {
            if (m_visible)
            {
                if (m_downMoving)
                {
                    if (!m_downVisionFlag)
                    {
                        float borderY = gameObject.GetComponent<Collider2D>().bounds.max.y;
                        // The y limit is the camera's y plus orthographicSize times the screen's
                        // width/height ratio.
                        float screenY = FindObjectOfType<CameraController>().transform.position.y + FindObjectOfType<CameraController>().GetComponent<Camera>().orthographicSize * ((float)Screen.width / Screen.height);
                        float heightTr = gameObject.GetComponent<Collider2D>().bounds.max.y - gameObject.GetComponent<Collider2D>().bounds.min.y;
                        // Opens once the collider's top plus twice its height is below that limit.
                        // For example, top 3 and height 1 give 5, which opens against a limit of
                        // 6.
                        if (borderY + 2 * heightTr < screenY)
                        {
                            m_downVisionFlag = true;
                            m_isOpen = true;
                        }
                    }
                }
                else
                {
                    if (!m_rightVisionFlag)
                    {
                        float borderX = gameObject.GetComponent<Collider2D>().bounds.max.x;
                        // orthographicSize times width/height is half the view's width, so this is
                        // the right screen edge. For example, size 5 at 16:9 gives about 8.89
                        // units right of the camera.
                        float screenX = FindObjectOfType<CameraController>().transform.position.x + FindObjectOfType<CameraController>().GetComponent<Camera>().orthographicSize * ((float)Screen.width / Screen.height);
                        if (borderX < screenX)
                        {
                            m_rightVisionFlag = true;
                            m_isOpen = true;
                        }
                    }
                }

                // After either flag is set, the open animator flag is written again every frame.
                if (m_rightVisionFlag || m_downVisionFlag)
                {
                    openClosedMode();
                }


                if (m_isOpen && m_visible)
                {
                    CalculateDirection();
                    CalculateShootPoint();
                    // Both checks run in the same frame, so the call that brings the shown
                    // direction onto the target also shoots.
                    if (m_currentDirrection != m_shootDirrection)
                    {
                        SetCurrentDirection();
                        Animate();
                    }
                    if (m_currentDirrection == m_shootDirrection)
                    {
                        Debug.Log("shot");
                        Shoot();
                    }
                }
            }
        }
    }

    private void Shoot()
    {
        if ((m_shootDelayCounter <= 0) && (FindObjectsOfType<ProjectileEnemy>().Length < 3))
        {
            m_shootDelayCounter = m_shootDelay;
            Instantiate(basicProjectile, m_currentShootPoint.position, rot);
        }
        m_shootDelayCounter -= Time.deltaTime;
    }
    private void CalculateShootPoint()
    {
        float r = 0;
        // Codes 9, 10 and 11 aim at 90, 60 and 30 degrees using shootPoints 0, 1 and 2. Every
        // other code falls back to shootPoints[0] at 90 degrees, so shootPoints needs at least
        // three entries.
        switch (m_shootDirrection)
        {
            case 9:
                r = 90;
                m_currentShootPoint = shootPoints[0];
                break;
            case 10:
                r = 60;
                m_currentShootPoint = shootPoints[1];
                break;
            case 11:
                m_currentShootPoint = shootPoints[2];
                r = 30;
                break;
            default:
                m_currentShootPoint = shootPoints[0];
                r = 90;
                break;

        }
        rot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, r);
    }

    private void SetCurrentDirection()
    {
        // m_animDelay is 0, so the counter resets to 0 and then drops below it, and a step happens
        // on every call.
        if (m_nextAnimDelayCounter <= 0)
        {
            m_nextAnimDelayCounter = m_animDelay;
            // Steps up only while below 11 and down only while above 9. For example, a target of
            // 12 stops the shown direction at 11, and a target of 3 from 11 stops it at 9. In both
            // cases the two never match, so no shot is fired.
            if ((m_currentDirrection < m_shootDirrection) && (m_currentDirrection < 11))
            {
                m_currentDirrection += 1;
            }
            else if ((m_currentDirrection > m_shootDirrection) && (m_currentDirrection > 9))
            {
                m_currentDirrection -= 1;
            }
        }
        m_nextAnimDelayCounter -= Time.deltaTime;
    }

    private void openClosedMode()
    {
        m_isOpen = true;
        m_animator.SetBool("open", m_isOpen);
    }

    private void Animate()
    {
        m_animator.SetInteger("Dirrection", m_currentDirrection);
    }

    private void OnBecameVisible()
    {
        m_visible = true;
    }
    private void OnBecameInvisible()
    {
        m_visible = false;
    }

    private void CalculateDirection()
    {
        Vector2 dif = m_player.transform.position - transform.position;
        m_shootAngle = Vector2.Angle(transform.up, dif);
        // Divides the angle from up into 30-degree bands. For example, 50 degrees gives 10 with
        // the player on the left and 2 on the right; beyond 105 gives 0.
        if ((m_shootAngle >= 0) && (m_shootAngle < 15))
        {
            m_shootDirrection = 12;
        }
        else if ((m_shootAngle >= 15) && (m_shootAngle < 45))
        {
            if ((m_player.position.x < transform.position.x))
            {
                m_shootDirrection = 11;
            }
            else
            {
                m_shootDirrection = 1;
            }
        }
        else if ((m_shootAngle >= 45) && (m_shootAngle < 75))
        {
            if (m_player.position.x < transform.position.x)
            {
                m_shootDirrection = 10;
            }
            else
            {
                m_shootDirrection = 2;
            }
        }
        else if ((m_shootAngle >= 75) && (m_shootAngle < 105))
        {
            if (m_player.position.x < transform.position.x)
            {
                m_shootDirrection = 9;
            }
            else
            {
                m_shootDirrection = 3;
            }
        }
        else
        {
            m_shootDirrection = 0;
        }

    }

    public void TakeDamage()
    {
        // Only an open turret takes damage, and it dies after eight hits.
        if (m_isOpen)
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
        if (m_deathEffect != null)
        {
            Instantiate(m_deathEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
