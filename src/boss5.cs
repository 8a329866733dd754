/*
 * A boss that, once Active is called, loops through five timed states: invisible for about 1.2
 * seconds, uprise 1.2, opening 1.2, open 3.2 and closing 1, then invisible again. Each frame
 * Update advances at most one state, then Animation copies the flags to the animator, Position
 * moves the boss while hidden, and UfoProjectileShot fires only in the open state. The collider is
 * off while invisible. Once active it dies on the twenty-first hit and spawns a death effect at
 * each explosion point.
 */
using UnityEngine;

//boss5MainScript
public class boss5 : MonoBehaviour {
    /*BOOL*/
    private bool m_isActive;
    private Animator m_myAnimator;
    private bool m_invisibleFlag;
    private bool m_openingFlag;
    private bool m_openFlag;
    private bool m_closingFlag;
    private bool m_upriseFlag;
    /*++++++++++++*/
    /*Float*/
    //delays
    private float m_delayInvisible;
    private float m_delayInvisibleCount;
    private float m_delayOpening;
    private float m_delayOpeningCount;
    private float m_delayOpen;
    private float m_delayOpenCount;
    private float m_delayClosing;
    private float m_delayClosingCount;
    private float m_delayUprise;
    private float m_delayUpriseCount;
    private float m_delayUfoShotSeries;
    private float m_delayUfoShotSeriesCount;
    private float m_delayUfoShot;
    private float m_delayUfoShotCount;
    /*++++++++++++*/
    /*Transform*/
    public Transform[] m_positions;
    public Transform[] m_checkPoints;
    public Transform m_leftGatewayPosition;
    public Transform m_rightGatewayPosition;
    private int m_positionCount;
    /*++++++++++++*/
    /*GameObject*/
    public GameObject m_ufoProjectile;
    private bool m_leftGetaweyShotFlag;
    private int m_shotCount;
    public GameObject m_projectile;
    public Transform m_shotPoint;
    //end
    public GameObject m_deathEffect;
    private int m_health;
    public Transform[] m_expPoints;
    private void Die()
    {
        if (m_deathEffect != null && m_expPoints != null)
        {
            for (int x = 0; x < m_expPoints.Length; x++)
            {
                Instantiate(m_deathEffect, m_expPoints[x].position, m_expPoints[x].rotation);
            }
        }
        Destroy(gameObject);
    }

    public void TakeDamage()
    {
        if (m_isActive)
        {
            // Health counts down to 0 first, and only a hit landing at 0 calls Die, so twenty-one
            // hits are needed from the starting 20.
            if (m_health > 0)
            {
                m_health--;
            }
            else
            {
                Die();
            }
        }
    }
    /*++++++++++++*/
    /*BasicFunctions*/

    // Use this for initialization
    void Start () {
        m_health = 20;
        m_shotCount = 0;
        m_delayUfoShotSeries = 1.6f;
        m_delayUfoShot = 0.6f;
        m_positionCount = 0;
        m_delayInvisible = 1.2f;
        m_delayInvisibleCount = 0f;
        m_delayOpening = 1.2f;
        m_delayOpeningCount = 0f;
        m_delayOpen = 3.2f;
        m_delayOpeningCount = 0f;
        m_delayClosing = 1f;
        m_delayClosingCount = 0f;
        m_delayUprise = 1.2f;
        m_delayUpriseCount = 0f;
        m_isActive = false;
        m_myAnimator = GetComponent<Animator>();
        // The animator stays off until Initialise turns it on, so the boss shows no animation
        // before the fight begins.
        m_myAnimator.enabled = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(m_isActive)
        {
            if(m_invisibleFlag)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                if(m_delayInvisibleCount >= m_delayInvisible)
                {
                    m_invisibleFlag = false;
                    m_upriseFlag = true;
                    m_delayInvisibleCount = 0f;
                }
                // This increment also runs on the frame the timer resets, so each later invisible
                // phase starts at one frame's deltaTime, unlike the other states whose else
                // branches leave their counters at 0.
                m_delayInvisibleCount += Time.deltaTime;
            }else
            {
                if (m_upriseFlag)
                {
                    // The collider comes back on here and stays on through opening, open and
                    // closing.
                    GetComponent<BoxCollider2D>().enabled = true;
                    if (m_delayUpriseCount >= m_delayUprise)
                    {
                        m_upriseFlag = false;
                        m_openingFlag = true;
                        m_delayUpriseCount = 0f;
                    }
                    else
                    {
                        m_delayUpriseCount += Time.deltaTime;
                    }
                } else
                {
                    if (m_openingFlag)
                    {
                        if (m_delayOpeningCount >= m_delayOpening)
                        {
                            m_openingFlag = false;
                            m_openFlag = true;
                            m_delayOpeningCount = 0f;
                        }
                        else
                        {
                            m_delayOpeningCount += Time.deltaTime;
                        }
                    }else
                    {
                        if (m_openFlag)
                        {
                            if (m_delayOpenCount >= m_delayOpen)
                            {
                                m_openFlag = false;
                                m_closingFlag = true;
                                m_delayOpenCount = 0f;
                            }
                            else
                            {
                                m_delayOpenCount += Time.deltaTime;
                            }
                        }else
                        {
                            if (m_closingFlag)
                            {
                                if (m_delayClosingCount >= m_delayClosing)
                                {
                                    m_closingFlag = false;
                                    m_invisibleFlag = true;
                                    m_delayClosingCount = 0f;
                                }
                                else
                                {
                                    m_delayClosingCount += Time.deltaTime;
                                }
                            }
                        }
                    }
                }
            }
            Animation();
            // UfoProjectileShot runs twice per frame, so its timers advance by two deltaTimes each
            // frame: the 1.6 second series wait and 0.6 second shot gap pass in about 0.8 and 0.3
            // seconds.
            UfoProjectileShot();
            Position();
            UfoProjectileShot();
        }
	}
    
    private void Initialise()
    {
        // Starting in the invisible state hides the boss and, after 0.2 seconds, moves it to the
        // first point in m_positions before it first rises.
        m_invisibleFlag = true;
        m_myAnimator.enabled = true;
        // Every EnemyRunner in the scene is destroyed when the fight begins.
        EnemyRunner[] runners = FindObjectsOfType<EnemyRunner>();
        if(runners != null)
        {
            for(int x = 0; x < runners.Length; x++)
            {
                Destroy(runners[x].GetComponent<EnemyRunner>().gameObject);
            }
        }
    }
    /*++++++++++++*/
    /*Funcitons*/
    public void Active()
    {
        m_isActive = true;
        Initialise();
    }

    private void Animation()
    {
        if(m_myAnimator != null)
        {
            m_myAnimator.SetBool("invisible", m_invisibleFlag);
            m_myAnimator.SetBool("opening", m_openingFlag);
            m_myAnimator.SetBool("open", m_openFlag);
            m_myAnimator.SetBool("closing", m_closingFlag);
            m_myAnimator.SetBool("uprise", m_upriseFlag);
        }
    }

    private void Position()
    {
        if(m_positions != null)
        {
            // The closing counter is 0 on the frame closing begins, because it is reset when
            // closing ends and raised on each later closing frame, so with nonzero deltaTime the
            // index advances once per cycle; with three positions it goes 0, 1, 2, 0.
            if(m_closingFlag && m_delayClosingCount == 0f)
            {
                m_positionCount++;
                if(m_positionCount >= m_positions.Length)
                {
                    m_positionCount = 0;
                }
            }else
            {
                // Animation set this bool from m_invisibleFlag earlier in the same frame; the jump
                // to the next point happens only after 0.2 seconds of the invisible phase.
                if(m_invisibleFlag && m_myAnimator.GetBool("invisible"))
                {
                    if (m_delayInvisibleCount > 0.2f)
                    {
                        transform.position = new Vector3(m_positions[m_positionCount].transform.position.x, m_positions[m_positionCount].transform.position.y, m_positions[m_positionCount].transform.position.z);
                    }
                }
            }
        }
    }

    private void UfoProjectileShot()
    {
        // Outside the open state the shot count and both timers are reset, so every open phase
        // starts a fresh series after the series wait.
        if (m_ufoProjectile != null && m_openFlag)
        {
            Debug.Log("ufoshot");
            if (m_delayUfoShotSeriesCount > m_delayUfoShotSeries)
            {
                Debug.Log("series");
                if (m_delayUfoShotCount > m_delayUfoShot)
                {
                    Debug.Log("shot");
                    // The shot timer resets whenever it expires, even when no shot is fired.
                    m_delayUfoShotCount = 0f;
                    if (m_shotCount < 8)
                    {
                        // Shots alternate between gateways starting with the right one, since the
                        // flag starts false; the value passed to Initilise is true for the left
                        // gateway and false for the right.
                        if (m_leftGetaweyShotFlag)
                        {
                            GameObject go = Instantiate(m_ufoProjectile, m_leftGatewayPosition.position, m_leftGatewayPosition.rotation);
                            go.GetComponent<ufo5projectile>().Initilise(m_checkPoints, m_leftGetaweyShotFlag);
                            m_leftGetaweyShotFlag = false;
                            m_shotCount++;
                        }
                        else
                        {
                            GameObject go = Instantiate(m_ufoProjectile, m_rightGatewayPosition.position, m_rightGatewayPosition.rotation);
                            go.GetComponent<ufo5projectile>().Initilise(m_checkPoints, m_leftGetaweyShotFlag);
                            m_leftGetaweyShotFlag = true;
                            m_shotCount++;
                        }
                        // A plain projectile from m_shotPoint goes out with every ufo shot.
                        Instantiate(m_projectile, m_shotPoint.position, m_shotPoint.rotation);
                    }else
                    {
                        // After eight shots only the series timer is reset; m_shotCount stays at
                        // 8, so no more shots come until the open phase ends.
                        m_delayUfoShotSeriesCount = 0f;
                    }
                }
                m_delayUfoShotCount += Time.deltaTime;
            }else
            {
                m_delayUfoShotSeriesCount += Time.deltaTime;
            }
        }else
        {
            m_shotCount = 0;
            m_delayUfoShotSeriesCount = 0f;
            m_delayUfoShotCount = 0f;
        }
    }
    /*++++++++++++*/
}
