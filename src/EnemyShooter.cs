/*
 * A stationary enemy that acts only while visible. It faces the PlayerController, picks one of
 * three firing poses from the angle to the player, plays the matching animation and fires from the
 * matching shoot point every 1.3 s. Update calls CalculateDirection, CalculateShootPoint, Animate
 * and Shoot in that order, because the pose and angle from the first feed the rest. shootPoints
 * needs at least three entries.
 */
using UnityEngine;

public class EnemyShooter : MonoBehaviour
{
    public GameObject basicProjectile;
    public Transform[] shootPoints;

    private Transform currentShootPoint;

    private Transform player;
    private int shootDirrection;
    private Animator animator;
    private float shootDelay;
    private Quaternion rot;

    private float shootDelayCounter;

    private float shootAngle;

    private bool m_visible;

    // Use this for initialization
    void Start()
    {
        m_visible = false;
        player = FindObjectOfType<PlayerController>().transform;
        shootDirrection = 0;
        animator = GetComponent<Animator>();
        shootDelay = 1.3f;
        // The counter only falls while visible, so the first shot waits 2.6 s of on-screen time.
        shootDelayCounter = 2 * shootDelay;
        rot = new Quaternion(0, 0, 0, 0);
        shootAngle = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_visible)
        {
            CalculateDirection();
            CalculateShootPoint();
            Animate();
            Shoot();
        }
    }

    private void CalculateDirection()
    {
        Vector2 dif = player.transform.position - transform.position;
        shootAngle = Vector2.Angle(transform.up, dif);
        if ((shootAngle >= 20) && (shootAngle <= 160) && (player.position.y > transform.position.y))
        {
            shootDirrection = 7;
        }
        else if ((shootAngle >= 20) && (shootAngle <= 160) && (player.position.y < transform.position.y))
        {
            shootDirrection = 1;
        }
        else
        {
            shootDirrection = 0;
        }
        // These two branches make localScale.x positive when the player is to the right and
        // negative when the player is to the left.
        if (((gameObject.transform.position.x - player.position.x) < 0) && (transform.localScale.x < 0))
        {
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
        else if (((gameObject.transform.position.x - player.position.x) > 0) && (transform.localScale.x > 0))
        {
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }

        if (player.position.x >= transform.position.x)
        {
            // Gives the angle a sign. For example, a player on the right at 45 degrees from up
            // yields -45, which as a Z rotation turns clockwise toward the right.
            shootAngle *= -1;
        }
        // An angle of 70 or less picks code 7 (shootPoints[1]), 110 or more picks code 1
        // (shootPoints[2]), and the band in between picks code 0. For example, 100 degrees gives
        // 0.
        if ((Mathf.Abs(shootAngle) >= 0) && (Mathf.Abs(shootAngle) <= 70))
        {
            shootDirrection = 7;
        }
        else if ((Mathf.Abs(shootAngle) >= 110) && (Mathf.Abs(shootAngle) <= 180))
        {
            shootDirrection = 1;
        }
        else
        {
            shootDirrection = 0;
        }
    }
    private void Animate()
    {
        animator.SetInteger("Dirrection", shootDirrection);
    }

    private void CalculateShootPoint()
    {
        if (shootDirrection == 7)
        {
            currentShootPoint = shootPoints[1];
        }
        else if (shootDirrection == 1)
        {
            currentShootPoint = shootPoints[2];
        }
        else if (shootDirrection == 0)
        {

            currentShootPoint = shootPoints[0];
        }
        // Rotation uses the exact signed angle rather than the pose, so only the spawn point is
        // quantised while the projectile aims straight at the player.
        rot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, shootAngle);
    }

    private void Shoot()
    {
        // Caps the number of ProjectileEnemy objects in the whole scene at three; the counter
        // keeps falling while the cap holds.
        if ((shootDelayCounter <= 0) && (FindObjectsOfType<ProjectileEnemy>().Length < 3))
        {
            shootDelayCounter = shootDelay;
            Instantiate(basicProjectile, currentShootPoint.position, rot);
        }
        shootDelayCounter -= Time.deltaTime;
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
