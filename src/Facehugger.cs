/*
 * A flying enemy that, on spawn, pushes itself gently toward the PlayerController. 2.5 s later it
 * applies the opposite push, then a stronger push toward the player's position at that moment,
 * once only. After that it drifts under physics and destroys itself when it leaves camera view.
 */
using UnityEngine;

public class Facehugger : MonoBehaviour {
    private float m_delayBeforeStart;

    private Vector2 m_dir;

    private bool m_start;

    private bool m_first;

    private float m_speed;
    private int m_direction;

    private float m_delayMove;
    private float m_delayMoveCount;

    private Rigidbody2D m_myBody;
    private GameObject m_player;

    // Use this for initialization
    void Start () {
        m_first = false;
        m_delayMoveCount = m_delayMove = 0.05f;
        m_direction = 0;
        m_speed = 4;
        m_start = false;
        m_delayBeforeStart = 2.5f;
        m_myBody = GetComponent<Rigidbody2D>();
        m_player = FindObjectOfType<PlayerController>().gameObject;
        if (m_player != null)
        {
            m_dir = (m_player.transform.position - transform.position).normalized;
            // A single small force call gives only a slight drift during the 2.5 s wait.
            m_myBody.AddForce(m_dir * 0.005f);
        }
    }
	
	// Update is called once per frame
	void Update () {
        PlayerController player = FindObjectOfType<PlayerController>();
        if (player != null)
        {
            if (m_delayBeforeStart < 0 && (!m_start))
            {
                // Applies the opposite of the start force, using the direction stored at spawn.
                GetComponent<Rigidbody2D>().AddForce(m_dir * -0.005f);
                m_start = true;
            }
            // The wait only counts down on frames where a PlayerController exists.
            m_delayBeforeStart -= Time.deltaTime;


            // m_first latches after this block, so the stronger push happens once; the direction
            // is recomputed from the player's current position.
            if (m_start && !m_first && m_player != null)
            {
                m_dir = (m_player.transform.position - transform.position).normalized;
                m_myBody.AddForce(m_dir * 0.04f);
                m_first = true;
            }
        }
    }
    private void OnBecameInvisible()
    {
        // The enemy is removed as soon as no camera renders it.
        Destroy(gameObject);
    }
}
