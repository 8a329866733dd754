/*
 * Moves a 2D enemy through states passed to the Animator as the status integer: 2 while flying off
 * after spawn, 0 while running, 1 while falling after a jump. Start sets the launch velocity from
 * the scale and m_upFlag, and FixedUpdate reads the ground sensor, picks the state and sets the
 * velocity each physics step.
 */
using UnityEngine;

public class AlienScript : MonoBehaviour {
    private Rigidbody2D m_myBody = null;
    public bool m_upFlag = false;
    private GameObject m_player = null;
    private bool m_jump; 
    private Animator m_animator;
    private int m_status = 2;
    void Start () {
        m_onGround = false;
        m_animator = GetComponent<Animator>();
        m_player = FindObjectOfType<PlayerController>().gameObject;
        m_jump = false;
        m_myBody = this.GetComponent<Rigidbody2D>();
        // The scale's sign sets the direction: with scale (1, 1) and m_upFlag, velocity becomes
        // (1, -10) and the y scale flips to -1; otherwise velocity is (1, 10).
        if (this.m_upFlag)
        {
            m_myBody.velocity = new Vector2(this.transform.localScale.x * 1.0f,this.transform.localScale.y * -10.0f);
            transform.localScale = new Vector2(this.transform.localScale.x, -1.0f * this.transform.localScale.y);
        }
        else
        {
            m_myBody.velocity = new Vector2(this.transform.localScale.x * 1.0f, this.transform.localScale.y * 10.0f);
            transform.localScale = new Vector2(this.transform.localScale.x, 1.0f * this.transform.localScale.y);
        }
       
    }
    void Animation()
    {
        m_animator.SetInteger("status", m_status);
    }
    private bool m_onGround;
    public Transform m_groundSensor;
    public LayerMask m_ground;
    void FixedUpdate () {
        m_onGround = Physics2D.OverlapCircle(m_groundSensor.position, 0.1f, m_ground);
        if (m_status == 2)
        {
            // The launch state ends once vertical speed is exactly zero or the sensor touches the
            // ground; until then horizontal speed stays at scale.x.
            if (m_myBody.velocity.y == 0.0f || m_onGround)
            {
                m_status = 0;
            }
            else if(m_upFlag)
            {
                m_myBody.AddForce(Vector2.up * 0.002f);
                m_myBody.velocity = new Vector2(this.transform.localScale.x * 1.0f, m_myBody.velocity.y);
            }
            else
            {
                m_myBody.AddForce(Vector2.down * 0.002f);
                m_myBody.velocity = new Vector2(this.transform.localScale.x * 1.0f, m_myBody.velocity.y);
            }
            
        }
        else{
            m_status = 0;
            // Only with m_upFlag, and only once, a jump starts when the player is left of this
            // object and less than 4.8 units away in x.
            if (m_player.transform.position.x < this.transform.position.x && m_upFlag && m_jump == false)
            {
                if (this.transform.position.x - m_player.transform.position.x < 4.8f)
                {
                    m_jump = true;
                    m_myBody.AddForce(Vector2.down * 0.04f);
                    transform.localScale = new Vector2(this.transform.localScale.x, -1.0f * this.transform.localScale.y);
                }
            }
            // Running speed is 6 times scale.x; while a started jump moves downward it drops to 3
            // times.
            if (m_jump && m_myBody.velocity.y < 0.0f)
            {
                m_status = 1;
                m_myBody.velocity = new Vector2(this.transform.localScale.x * 3.0f, m_myBody.velocity.y);
            }
            else
            {
                m_myBody.velocity = new Vector2(this.transform.localScale.x * 6.0f, m_myBody.velocity.y);
                m_status = 0;
            }
            
        }
        Animation();

    }
}
