/*
 * A walking robot that moves in the direction of its localScale.x until the player is within 2
 * units horizontally, then stops, waits about 0.4 seconds and leaps, after which physics alone
 * carries it. Update finds the player, decides whether to stop, sets horizontal velocity only
 * before the leap, calls Jump while m_jump is set, and pushes the flags to the animator. It
 * destroys itself when no longer visible to any camera.
 */
using UnityEngine;

//boss4WingRobotScript
public class boss4enemywing : MonoBehaviour {
    private bool onGround;
    public Transform m_groundSensore;
    public LayerMask ground;
    private Rigidbody2D myBody;
    private BoxCollider2D m_boxCollider;
    private Transform m_player;
    private float m_moveSpeed;
    private Animator m_animator;
    private bool m_move;
    private bool m_jump;
    private float m_delayJump;
    private float m_delayCountJump;
    private bool m_jumped;
    private bool m_stopFlag;

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void Start()
    {

        m_stopFlag = false;
        m_jumped = false;
        m_move = true;
        myBody = GetComponent<Rigidbody2D>();
        m_boxCollider = GetComponent<BoxCollider2D>();
        m_moveSpeed = 4f;
        m_animator = GetComponent<Animator>();
        m_delayJump = 0.4f;
        m_delayCountJump = m_delayJump;

    }

    private void Animation()
    {
        m_animator.SetBool("jump", m_jump);
        m_animator.SetBool("move", m_move);
        m_animator.SetBool("stop", m_stopFlag);
    }


    private void Jump()
    {
        if (m_delayCountJump < 0)
        {
            // Making the collider a trigger lets the robot pass through what it would otherwise
            // hit during the leap.
            myBody.velocity = new Vector2(1.1f * transform.localScale.x, 5f);
            m_boxCollider.isTrigger = true;
            Debug.Log("jump");
            // 10000 seconds is about 2.8 hours, so in practice the jump fires once; m_jump is
            // never cleared, so Jump keeps being called.
            m_delayCountJump = 10000f;
            m_jumped = true;
            m_stopFlag = false;
        }
        m_delayCountJump -= Time.deltaTime;
    }

    void Update()
    {

        float move = m_moveSpeed;

        // The player is looked up again each frame until one is found.
        if (m_player == null)
        {
            PlayerController playerController = FindObjectOfType<PlayerController>();
            if (playerController != null)
            {
                m_player = playerController.transform;
            }
        }

        if (m_jump)
        {
            move = 0;
        }
        
        if(m_player != null && !m_jump)
        {

            // When both x values are equal neither branch fires, so the robot keeps walking that
            // frame.
            if (m_player.transform.position.x < transform.position.x)
            {
                if (transform.position.x - m_player.transform.position.x < 2.0f)
                {
                    move = 0;
                    m_move = false;
                    m_jump = true;
                }
            }else if(m_player.transform.position.x > transform.position.x)
            {
                if (m_player.transform.position.x - transform.position.x < 2.0f)
                {
                    m_move = false;
                    move = 0;
                    m_jump = true;
                }
            }else
            {

            }
            
        }
        
        
        if (!m_jumped)
        {
            if (m_jump)
            {
                m_stopFlag = true;
                m_move = false;
            }
            myBody.velocity = new Vector2(move* transform.localScale.x , myBody.velocity.y);
        }
        if (m_jump)
        {
            Jump();
        }
        Animation();
    }
}
