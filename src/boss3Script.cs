/*
 * A boss body whose only behaviour is its public Die: it spawns a death effect at each listed
 * position, spawns m_deathBoss at its own place if set, and destroys itself.
 */
using UnityEngine;

//boss3MechScript
public class boss3Script : MonoBehaviour {
    //float
    private float m_delay;
    private float m_startDelay;
    private Animator[] m_animators;
    //Other
    private Animator m_animator;
    public GameObject m_deathEffect;
    public Transform[] m_deathEffectPosition;
    public GameObject m_deathBoss;

    // Use this for initialization
    void Start () {
        m_startDelay = 5.0f;
        m_animators = GetComponentsInChildren<Animator>();
        m_animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        m_startDelay -= Time.deltaTime;
    }

    //Methods go below here!

    public void Die()
    {
        // Both the effect prefab and the position array must be set for any effect to appear; a
        // missing m_deathBoss is skipped on its own.
        if(m_deathEffect != null && m_deathEffectPosition != null)
        {
            for(int x = 0; x < m_deathEffectPosition.Length; x++)
            {
                Instantiate(m_deathEffect, m_deathEffectPosition[x].transform.position, m_deathEffectPosition[x].transform.rotation);
            }
        }
        if(m_deathBoss != null)
        {
            Instantiate(m_deathBoss, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
