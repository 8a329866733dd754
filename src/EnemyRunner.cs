/*
 * A patrolling ground enemy. It walks in the direction of its localScale.x sign, turns at walls,
 * and reacts once per cliff edge with a random jump, hop or turn. If m_shooter is set and it is on
 * screen with solid footing, it fires short two-shot bursts while standing still. It removes
 * itself when no PlayerController exists, or when it is more than 25 units from the player on
 * either axis. Shoot owns the burst timer, and Update reads m_fire to decide whether to stop
 * horizontal motion.
 */
using UnityEngine;

public class EnemyRunner : MonoBehaviour {
    private bool onGround;
    private bool cliffAhead;
    public bool m_shooter;
    private bool m_fire;
    private float m_delayShoot;
    private float m_countDelayShoot;
    public Transform groundSensor;
    public Transform cliffSensor;
    public Transform wallSensore;
    public LayerMask ground;
    public LayerMask m_wall;
    private Rigidbody2D myBody;
    private Animator myAnimator;
    public float movespeed;
    public float jumpHeight;
    private bool reacted;
    public Transform m_shootPoint;
    public GameObject m_Projectile;
    private int m_countShoot;
    private int m_maxCountShoot;

    private GameObject m_playerController;

    private bool m_visible;

    // Use this for initialization
    void Start () {
        m_visible = false;
        m_countShoot = 0;
        m_maxCountShoot = 2;
        m_fire = false;
        m_delayShoot = 2.3f;
        myBody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        PlayerController playerController = FindObjectOfType<PlayerController>();
        m_playerController = playerController != null ? playerController.gameObject : null;
        if (m_playerController == null)
        {
            // Nothing in this enemy's logic works without a player, so it removes itself at once.
            Destroy(gameObject);
        }
    }
	
    /// <summary>
    /// Timing with m_delayShoot = 2.3: a burst starts once the counter passes 2.3, and the counter
    /// is then reset to 0. Shot one fires on the first frame past 0.256 s and shot two in
    /// 0.575..0.767 s. The burst ends after 0.767 s.
    /// </summary>
    private void Shoot()
    {
        if (m_countDelayShoot > m_delayShoot)
        {
            myAnimator.SetBool("fire", true);
            m_fire = true;
            m_countDelayShoot = 0;
        }
        // The end-of-burst check runs before the shot checks. On the frame the counter passes
        // about 0.767 s, m_fire drops, no shot fires, and m_countShoot is cleared for the next
        // burst.
        if ((m_countDelayShoot > (m_delayShoot / 3) && m_fire)) {
            myAnimator.SetBool("fire", false);
            m_fire = false;
            m_countShoot = 0;
        }
        // The m_countShoot < 1 guard lets this branch fire only the first projectile of a burst.
        if ((m_countDelayShoot > (m_delayShoot / 9)) && m_fire && (m_countShoot < 1))
        {
            m_countShoot++;
            Instantiate(m_Projectile, m_shootPoint.position, m_shootPoint.rotation);
        }
        // m_countShoot < 2 together with the 0.575 to 0.767 s window allows one second projectile.
        if ((m_countDelayShoot > (m_delayShoot / 4)) && (m_countDelayShoot < (m_delayShoot / 3)) && m_fire && (m_countShoot < 2))
        {
            m_countShoot++;
            Instantiate(m_Projectile, m_shootPoint.position, m_shootPoint.rotation);
        }
        // The counter only advances while Update calls Shoot. It starts at 0, so the first burst
        // comes after 2.3 s of eligible time.
        m_countDelayShoot += Time.deltaTime;
    }

    // Update is called once per frame
    void Update () {
        if (m_playerController == null)
        {
            Destroy(gameObject);
        }
        else
        {
            if ((Mathf.Abs(m_playerController.transform.position.x - transform.position.x) > 25) || (Mathf.Abs(m_playerController.transform.position.y - transform.position.y) > 25))
            {
                // Unity defers Destroy to the end of the frame, so the rest of this Update still
                // runs.
                Destroy(gameObject);
            }
        }
        if (Physics2D.OverlapCircle(wallSensore.position, 0.1f, m_wall))
        {
            myBody.velocity = new Vector2(0, myBody.velocity.y);
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
        onGround = Physics2D.OverlapCircle(groundSensor.position, 0.1f, ground);
        cliffAhead = !Physics2D.OverlapCircle(cliffSensor.position, 0.1f, ground);

        // The reacted latch limits the enemy to one reaction per cliff edge; it is cleared below
        // once the cliff sensor finds ground again.
        if (onGround && cliffAhead && !reacted)
        {
            // The integer overload of Random.Range excludes its upper bound, so r is 0, 1 or 2:
            // full jump, third-height hop or turn around, each with a one-in-three chance.
            ReactToCliff(Random.Range(0, 3));
        }
        if (onGround && !cliffAhead && reacted)
        {
            reacted = false;
        }
        // Shooting also needs reacted to be false, so the enemy never starts a burst while still
        // dealing with an edge.
        if (onGround && !cliffAhead && !reacted && m_shooter && m_visible)
        {
            Shoot();
        }
       
        if (!m_fire)
        {
            // For example, movespeed 3 with localScale.x of -1 gives a velocity of -3, so the
            // enemy walks toward negative x.
            myBody.velocity = new Vector2(movespeed * transform.localScale.x,
            myBody.velocity.y);
        }
        else
        {
            myBody.velocity = new Vector2(0f,
         myBody.velocity.y);
        }
        myAnimator.SetBool("OnGround", onGround);
    }
    private void ReactToCliff(float r)
    {
        if (r == 0)
        {
            myBody.velocity = new Vector2(myBody.velocity.x, jumpHeight);
        }
        else if (r == 1)
        {
            myBody.velocity = new Vector2(myBody.velocity.x, jumpHeight / 3);
        }
        else if (r == 2 || r == 3)
        {
            myBody.velocity = new Vector2(0,
            myBody.velocity.y);
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
        }
        reacted = true;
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
