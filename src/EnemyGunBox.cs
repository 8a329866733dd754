/*
 * Runs a turret enemy that opens once it is in view, then turns toward the player one step at a
 * time. It fires only when its shown direction matches the player's. Each frame Update checks
 * visibility and the camera edge, then calls CalculateDirection to pick one of twelve clock-style
 * sectors and CalculateShootPoint to pick that sector's muzzle and bullet rotation. It then either
 * turns with SetCurrentDirection and Animate or calls Shoot. Turning and firing each run their own
 * countdown driven by Time.deltaTime, and the turret takes damage only while open.
 */
using UnityEngine;

public class EnemyGunBox : MonoBehaviour
{
    private int currentHealth;
    private bool m_visible;
    public GameObject basicProjectile;
    public Transform[] shootPoints;
    private Transform currentShootPoint;
    private Transform player;

    /// <summary>
    /// Target sector, 1 to 12 in clock-face order with 12 along transform.up; set by
    /// CalculateDirection.
    /// </summary>
    private int m_shootDirrection;
    /// <summary>
    /// Sector the turret currently shows; it starts at 9 and moves one step per turn toward
    /// m_shootDirrection.
    /// </summary>
    private int m_currentDirrection;

    private Animator animator;

    private float shootDelay;
    private float shootAngle;
    private float shootDelayCounter;
    private float m_animDelay;
    private float m_nextAnimDelayCounter;

    private Quaternion rot;

    private bool m_rightVisionFlag;
    private bool m_isOpen;
    public GameObject deathEffect;
    /// <summary>
    /// Picks which camera check opens the turret: the bottom-based check when set, the right-edge
    /// check otherwise.
    /// </summary>
    public bool m_downMoving;
    private bool m_downVisionFlag;
    private bool m_moveClockwiseFlag;
    // Start is called before the first frame update
    void Start()
    {
        m_downVisionFlag = false;
        currentHealth = 8;
        m_isOpen = false;
        PlayerController playerController = FindObjectOfType<PlayerController>();
        if (playerController != null)
        {
            player = playerController.transform;
        }
        animator = GetComponent<Animator>();
        m_visible = false;
        shootDelay = 0.7f;
        // The first shot waits 1.4 seconds of aimed frames instead of 0.7.
        shootDelayCounter = shootDelay * 2;
        m_animDelay = 0.5f;
        shootAngle = 0;
        m_currentDirrection = 9;
        m_nextAnimDelayCounter = 0;
        rot = new Quaternion(0f, 0f, 0f, 0f);
        m_rightVisionFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            if (m_visible == true)
            {
                if (m_downMoving)
                {
                    if(m_downVisionFlag == false)
                    {
                        CameraController cameraController = FindObjectOfType<CameraController>();
                        if(cameraController != null)
                        {
                            float boxTop = gameObject.GetComponent<Collider2D>().bounds.max.y;
                            // The camera value is its y plus its orthographic size scaled by
                            // GetNewWidth() over the screen height; the turret opens once its top
                            // plus twice its height lies below that value.
                            float camDown = cameraController.transform.position.y + cameraController.GetComponent<Camera>().orthographicSize *
                    (cameraController.GetNewWidth() / Screen.height);
                            float boxHeight = gameObject.GetComponent<Collider2D>().bounds.max.y - gameObject.GetComponent<Collider2D>().bounds.min.y;
                            if(boxTop + 2 * boxHeight < camDown)
                            {
                                m_downVisionFlag = true;
                                m_isOpen = true;
                            }
                        }
                    }
                }
                else
                {
                    if (m_rightVisionFlag == false)
                    {
                        CameraController cameraController = FindObjectOfType<CameraController>();
                        if(cameraController != null)
                        {
                            float boxRight = gameObject.GetComponent<Collider2D>().bounds.max.x;
                            // The same scaling is applied along x; the turret opens once its right
                            // edge is left of this value.
                            float camRight = cameraController.transform.position.x + cameraController.GetComponent<Camera>().orthographicSize *
                    (cameraController.GetNewWidth() / Screen.height);
                            if (boxRight < camRight)
                            {
                                m_rightVisionFlag = true;
                                m_isOpen = true;
                            }
                        }
                    }
                }
                // Once either check has passed, the animator's open flag is set on every visible
                // frame; neither flag is ever reset, so the turret stays open.
                if(m_rightVisionFlag == true || m_downVisionFlag == true)
                {
                    openClosedMode();
                }
            }
            // The second check is separate, so a turn that lands on the target can fire in the
            // same frame.
            if (m_isOpen == true && m_visible == true)
            {
                CalculateDirection();
                CalculateShootPoint();
                
                if (m_currentDirrection != m_shootDirrection)
                {
                    SetCurrentDirection();
                    Animate();
                }
                if (m_currentDirrection == m_shootDirrection)
                {
                    Shoot();
                }

            }
        }
        else
        {
            // Until a PlayerController exists, the turret only keeps looking for one and does
            // nothing else.
            PlayerController playerController = FindObjectOfType<PlayerController>();
            if (playerController != null)
            {
                player = playerController.transform;
            }
        }
    }

    private void openClosedMode()
    {
        animator.SetBool("open", m_isOpen);
    }

    private void Shoot()
    {
        // Fires only when the countdown has run out and fewer than three ProjectileEnemy objects
        // exist in the whole scene, so all turrets share that cap. The projectile spawns at the
        // sector's shoot point with the rotation from CalculateShootPoint.
        if(shootDelayCounter <= 0 && FindObjectsOfType<ProjectileEnemy>().Length < 3)
        {
            shootDelayCounter = shootDelay;
            Instantiate(basicProjectile, currentShootPoint.position, rot);
        }
        // The countdown keeps falling on every aimed frame, even below zero while the cap blocks
        // firing, so a shot follows as soon as the cap frees up.
        shootDelayCounter -= Time.deltaTime;
    }

    private void SetCurrentDirection()
    {
        // Allows one step per m_animDelay (0.5 s). The countdown only runs while the turret is
        // turning, so a new turn after a pause first waits out any leftover time.
        if(m_nextAnimDelayCounter <= 0)
        {
            m_nextAnimDelayCounter = m_animDelay;
            // temp picks the shorter way round the 12-sector ring. Example: current 9 and target 2
            // give 7, so it steps up through 10, 11, 12, 1, 2 (five steps, not seven). Current 2
            // and target 9 give -7, so it steps down through 1, 12, 11, 10, 9. A gap of exactly 6
            // either way turns downward.
            int temp = m_currentDirrection - m_shootDirrection;
            if (temp > 0)
            {
                if (temp > 6)
                {
                    m_moveClockwiseFlag = true;
                }
                else
                {
                    m_moveClockwiseFlag = false;
                }
            }
            if (temp < 0)
            {
                if (temp > -6)
                { 
                    m_moveClockwiseFlag = true;
                }
                else
                {
                    m_moveClockwiseFlag = false;
                }
            }
            // Increasing wraps 12 to 1 and decreasing wraps 1 to 12, which keeps the value in 1 to
            // 12.
            if (m_moveClockwiseFlag == true)
            {
                if(m_currentDirrection < 12)
                {
                    m_currentDirrection++;
                }
                else
                {
                    m_currentDirrection = 1;
                }
            }
            else
            {
                if (m_currentDirrection > 1)
                {
                    m_currentDirrection--;
                }
                else
                {
                    m_currentDirrection = 12;
                }
            }
        }
        m_nextAnimDelayCounter -= Time.deltaTime;
    }

    private void CalculateDirection()
    {
        Vector2 dir = player.position - transform.position;
        // Vector2.Angle returns 0 to 180 degrees, so the sector comes from the angle off
        // transform.up. The player's world x then picks the left half (7 to 11) or the right half
        // (1 to 5). Example: 60 degrees with the player to the right gives 2, and to the left
        // gives 10.
        shootAngle = Vector2.Angle(transform.up, dir);
        if(shootAngle >= 0 && shootAngle < 15)
        {
            m_shootDirrection = 12;
        }
        else if(shootAngle >= 15 && shootAngle < 45)
        {
            if(player.position.x < transform.position.x)
            {
                m_shootDirrection = 11;
            }
            else
            {
                m_shootDirrection = 1;
            }
        }
        else if(shootAngle >= 45 && shootAngle < 75)
        {
            if (player.position.x < transform.position.x)
            {
                m_shootDirrection = 10;
            }
            else
            {
                m_shootDirrection = 2;
            }
        }
        else if (shootAngle >= 75 && shootAngle < 105)
        {
            
            if (player.position.x < transform.position.x)
            {
                m_shootDirrection = 9;
            }
            else
            {
                m_shootDirrection = 3;
            }
        }
        else if (shootAngle >= 105 && shootAngle < 135)
        {
            
            if (player.position.x < transform.position.x)
            {
                m_shootDirrection = 8;
            }
            else
            {
                m_shootDirrection = 4;
            }
        }
        else if (shootAngle >= 135 && shootAngle < 165)
        {
            if (player.position.x < transform.position.x)
            {
                m_shootDirrection = 7;
            }
            else
            {
                m_shootDirrection = 5;
            }
        }
        else if (shootAngle >= 165 && shootAngle < 195)
        {
            m_shootDirrection = 6;
        }
        
    }

    private void CalculateShootPoint()
    {
        float angle = 0f;
        // Sector n uses shootPoints[n - 1] and a z angle of 360 - 30n degrees (sector 12 gives 0),
        // so shootPoints needs twelve entries in sector order. Example: sector 3 gives
        // shootPoints[2] and 270.
        switch (m_shootDirrection)
        {
            case 1:
                currentShootPoint = shootPoints[0];
                angle = 330;
                break;
            case 2:
                angle = 300;
                currentShootPoint = shootPoints[1];
                break;
            case 3:
                angle = 270;
                currentShootPoint = shootPoints[2];
                break;
            case 4:
                angle = 240;
                currentShootPoint = shootPoints[3];
                break;
            case 5:
                angle = 210;
                currentShootPoint = shootPoints[4];
                break;
            case 6:
                angle = 180;
                currentShootPoint = shootPoints[5];
                break;
            case 7:
                angle = 150;
                currentShootPoint = shootPoints[6];
                break;
            case 8:
                angle = 120;
                currentShootPoint = shootPoints[7];
                break;
            case 9:
                angle = 90;
                currentShootPoint = shootPoints[8];
                break;
            case 10:
                angle = 60;
                currentShootPoint = shootPoints[9];
                break;
            case 11:
                currentShootPoint = shootPoints[10];
                angle = 30;
                break;
            case 12:
                currentShootPoint = shootPoints[11];
                angle = 0;
                break;
            default:
                break;
        }
        rot = Quaternion.Euler((transform.rotation.x), (transform.rotation.y), angle);
    }

    private void Animate()
    {
        // The parameter name must match the animator controller's exactly, spelling included.
        animator.SetInteger("Dirrection", m_currentDirrection);
    }

    /// <summary>
    /// Unity calls these when this object's renderer becomes visible or invisible to a camera;
    /// while invisible, the turret neither opens, turns nor fires.
    /// </summary>
    private void OnBecameVisible()
    {
        m_visible = true;
    }
    private void OnBecameInvisible()
    {
        m_visible = false;
    }

    public void TakeDamage()
    {
        // Hits while closed are ignored; eight hits while open destroy the turret.
        if (m_isOpen == true)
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
        if(deathEffect != null)
        {
            // The death effect is spawned before destruction, at the turret's position and
            // rotation.
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
