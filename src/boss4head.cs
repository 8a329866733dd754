/*
 * A multi-head boss that waits until every lamp in m_arrayLamp is dead, then slides sideways,
 * cycles its shots through up to four heads and spawns mirrored copies of its two main heads.
 * Update first checks for defeat: once m_head1 and m_head2 are both gone it tears down the copies,
 * respawn objects and first cannon and destroys itself. While active, Shoot and the copy spawner
 * run, the main heads are revealed, and the body moves along x, reversing on Finish or FinishLeft
 * triggers.
 */
using UnityEngine;

//boss4HeadTweakScript
public class boss4Head : MonoBehaviour {
    public bool m_active;
    public Transform m_leftRange;
    public Transform m_rightRange;
    private Animator m_animator;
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
    //virsupuse
    public GameObject m_head1;
    public GameObject m_head2;
    private GameObject m_head3;
    private GameObject m_head4;
    public GameObject m_headPrefab;
    private bool m_signed;
    private bool m_moveStart;
    private float m_delay;
    private float m_delayCount;
    private bool m_mirror;
    private Vector3 m_lastPosition;
    private float m_delayMirror;
    private float m_delayCountMirror;
    private int m_shootPosition;
    public GameObject m_respawn1;
    public GameObject m_respawn2;

    // Use this for initialization
    void Start () {
        m_shootDelay = 2f;
        m_shootDelayCounter = 0f;
        m_delayMirror = 2f;
        m_mirror = false;
        m_delayCountMirror = 0f;
        m_delay = 3.07f;
        m_moveStart = false;
        m_signed = false;
        movespeed = 1;
        m_active = false;
        m_myBody = GetComponent<Rigidbody2D>();
        m_lastPosition = transform.position;
        if (m_head1 != null)
        {
            // Sorting order 0 while waiting; Update raises it to 23 once the fight starts.
            m_head1.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        if (m_head2 != null)
        {
            m_head2.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
    }

    private void Shoot()
    {
        // m_shootPosition selects which head fires next and wraps back to 0 after 3; a missing
        // head just loses its turn, since the index still advances.
        if (m_shootPosition > 3)
        {
            m_shootPosition = 0;
        }
        // The counter counts up from 0, so the first shot comes 2 seconds after activation and
        // later shots every 2 seconds, each from the next head.
        if (m_shootDelayCounter >= m_shootDelay)
        {
            if(m_shootPosition == 0)
            {
                if (m_head1 != null)
                {
                    Instantiate(m_Projectile, m_head1.transform.position, m_head1.transform.rotation);
                }
            }else if(m_shootPosition == 1)
            {
                if (m_head2 != null)
                {
                    Instantiate(m_Projectile, m_head2.transform.position, m_head2.transform.rotation);
                }
            }else if(m_shootPosition == 2)
            {
                if (m_head3 != null)
                {
                    Instantiate(m_Projectile, m_head3.transform.position, m_head3.transform.rotation);
                }
            }else if(m_shootPosition == 3)
            {
                if (m_head4 != null)
                {
                    Instantiate(m_Projectile, m_head4.transform.position, m_head4.transform.rotation);
                }
            }
            m_shootPosition++;
            m_shootDelayCounter = 0f;
        }
        m_shootDelayCounter += Time.deltaTime;
    }


	
	// Update is called once per frame
	void Update () {
        // Destroyed Unity objects compare equal to null, so this runs once both main heads have
        // been destroyed, whether or not the boss is active.
        if(m_head1 == null && m_head2 == null)
        {
            if (m_head3 != null)
            {
                Destroy(m_head3);
            }
            if(m_head4 != null)
            {
                Destroy(m_head4);
            }
            if(m_respawn1 != null)
            {
                Destroy(m_respawn1);
            }
            if(m_respawn2 != null)
            {
                Destroy(m_respawn2);
            }
            if(m_arrayCanon != null && m_arrayCanon.Length > 0)
            {
                // Only the first cannon is checked, and Die is called on it only if it is not
                // already dead.
                if (!m_arrayCanon[0].GetComponent<boss2CannonElement>().isDead())
                {
                    m_arrayCanon[0].GetComponent<boss2CannonElement>().Die();
                }
            }
            m_active = false;
            Destroy(gameObject);
        }
        if (m_active)
        {
            Shoot();
            // m_delayCount only grows while active, so copies appear after about 3.07 seconds of
            // fight, and again whenever both copies are gone while both main heads remain.
            if(m_delayCount > m_delay && (m_head3 == null && m_head4 == null) && (m_head1 != null && m_head2 != null))
            {
                Vector3 pos = new Vector3(m_head1.transform.position.x, m_head1.transform.position.y, m_head1.transform.position.z);
                // Negating x reflects the head across world x = 0: a main head at x = 2.5 gets its
                // copy at x = -2.5.
                pos.x *= -1;
                Vector3 pos1 = new Vector3(m_head2.transform.position.x, m_head2.transform.position.y, m_head2.transform.position.z);
                pos1.x *= -1;
                m_head3 = Instantiate(m_headPrefab, pos, transform.rotation);
                m_head4 = Instantiate(m_headPrefab, pos1, transform.rotation);
            }
            m_delayCount += Time.deltaTime;
        }
        if (m_active)
        {

                if (m_head1 != null)
                {
                    m_head1.GetComponent<SpriteRenderer>().sortingOrder = 23;
                    if (!m_head1.activeSelf)
                    {
                        m_head1.SetActive(true);
                        m_moveStart = true;
                    }
                }
                if (m_head2 != null)
                {
                    m_head2.GetComponent<SpriteRenderer>().sortingOrder = 23;
                    if (!m_head2.activeSelf)
                    {
                        m_head2.SetActive(true);
                    }
                }
            if (!m_mirror)
            {
                // x advances from the stored m_lastPosition while y and z follow the current
                // transform, so at movespeed 1 the body moves 1 unit per second and any outside
                // change to x is overwritten next frame.
                m_lastPosition = new Vector3(m_lastPosition.x + movespeed * Time.deltaTime, transform.position.y, transform.position.z);
                transform.position = new Vector3(m_lastPosition.x, m_lastPosition.y, m_lastPosition.z);
                m_moveStart = false;
                m_signed = false;
                // When a main head is gone, its copy is destroyed too.
                if (m_head1 == null)
                {
                    DestroyObject(m_head3);
                }
                
                
                if (m_head3 != null && m_head1 != null)
                {
                    float posx = m_head1.transform.position.x;
                    // The copy keeps the mirrored x while it is left of its main head and snaps
                    // onto the main head's x once level or right of it: with head1 at 2 and the
                    // copy at -2 it stays at -2; with head1 at -1 and the copy at 1 it moves to
                    // -1.
                    if(m_head3.transform.position.x >= m_head1.transform.position.x)
                    {
                        posx = m_head1.transform.position.x;
                        Debug.Log("position");
                    }else
                    {
                        posx = m_head1.transform.position.x * -1;
                    }
                    m_head3.transform.position = new Vector3(posx, m_head1.transform.position.y, m_head1.transform.position.z);
                }
                if (m_head2 == null)
                {
                    DestroyObject(m_head4);
                }
                



                if (m_head4 != null && m_head2 != null)
                {
                    float posx = m_head2.transform.position.x;
                    if (m_head4.transform.position.x >= m_head2.transform.position.x)
                    {
                        posx = m_head2.transform.position.x;
                    }
                    else
                    {
                        posx = m_head2.transform.position.x * -1;
                    }
                    m_head4.transform.position = new Vector3(posx, m_head2.transform.position.y, m_head2.transform.position.z);
                }
            }else
            {
                // While m_mirror is set, movement and copy tracking pause; after 2 seconds the
                // flag clears and movement resumes.
                if (m_delayCountMirror >= m_delayMirror)
                {
                    m_delayCountMirror = 0;
                    m_mirror = false;
                }
                m_delayCountMirror += Time.deltaTime;
            }


        }
        else
        {
            m_myBody.velocity = new Vector2(0, 0);
            // The loop stops at the first live lamp, so the fight starts only when every lamp,
            // last one included, is dead.
            for (int x = 0; x < m_arrayLamp.Length; x++)
            {
                if (m_arrayLamp[x].GetComponent<boss2elementLamp>().isDead())
                {
                    if (x == m_arrayLamp.Length - 1)
                    {
                        m_active = true;
                        m_moveStart = true;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Finish" || other.tag =="FinishLeft")
        {
            m_signed = true;
            // Flipping the sign of movespeed reverses the slide direction from the next frame.
            movespeed *= -1;
        }
    }
}
