/*
 * Runs a box enemy that starts opening and closing on a fixed timer once it comes into view. A
 * single hit while it is open destroys it and launches a power-up. Update starts the cycle when
 * the box's right edge is inside the camera's right edge, then toggles it through openClosedMode
 * for as long as the box stays visible.
 */
using UnityEngine;

public class EnemyHoardBox : MonoBehaviour
{
    private int currentHealth;

    public GameObject m_powerUp;

    private bool m_visible;
    private bool m_isOpen;

    private float m_openClosedDelay;
    private float m_currentDelay;

    private Animator m_animator;
    private bool m_rightVisionFlag;
    public GameObject deathEffect;
    // Start is called before the first frame update
    void Start()
    {
        currentHealth = 1;
        m_visible = false;
        m_isOpen = false;
        m_openClosedDelay = 1.5f;
        m_currentDelay = 0;
        m_animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(m_visible == true)
        {
            if(m_rightVisionFlag == false)
            {
                float boxRight = gameObject.GetComponent<Collider2D>().bounds.max.x;
                // The camera's right edge is its x plus its orthographic size times the screen
                // aspect ratio.
                float camRight = FindObjectOfType<CameraController>().transform.position.x + FindObjectOfType<CameraController>().GetComponent<Camera>().orthographicSize *
                ((float)Screen.width / (float)Screen.height);
                if(boxRight < camRight)
                {
                    m_rightVisionFlag = true;
                    // openClosedMode runs right after with a zero countdown and flips this back to
                    // false. The box therefore first shows closed, opens 1.5 seconds later, and
                    // then alternates every 1.5 seconds.
                    m_isOpen = true;
                }
            }
            if (m_rightVisionFlag == true)
            {
                openClosedMode();
            }
        }
    }

    private void openClosedMode()
    {
        if (m_currentDelay <= 0)
        {
            m_currentDelay = m_openClosedDelay;
            m_isOpen = !m_isOpen;
            m_animator.SetBool("open", m_isOpen);
        }
        // The countdown only runs while the box is visible, so the cycle pauses off screen.
        m_currentDelay -= Time.deltaTime;
    }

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
        Debug.Log("m_isOpen = " + m_isOpen);
        // Hits count only while open and at least 0.25 seconds into the open phase, because the
        // remaining countdown must be under 1.5 / 1.2 = 1.25.
        if(m_isOpen == true && m_currentDelay < m_openClosedDelay / 1.2)
        {
            Debug.Log("takedamage");
            currentHealth--;
            if (currentHealth <= 0)
            {
                Die();
            }
        }
    }

    public void Die()
    {
        if(m_powerUp != null)
        {
            GameObject poweUp = Instantiate(m_powerUp, transform.position, transform.rotation);
            // The power-up prefab must carry a Rigidbody2D; it is thrown along the box's up
            // direction at speed 10.
            poweUp.GetComponent<Rigidbody2D>().velocity = transform.up * 10;
        }
        if(deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
