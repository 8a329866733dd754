/*
 * Spawns up to three enemy kinds at its own position, each on its own repeating timer. A spawn
 * happens only while the scene holds fewer of that kind than the set count. When destroyed, it
 * removes every jumper and green runner in the scene.
 */
using UnityEngine;

public class RespawnAreaScript : MonoBehaviour
{
    public GameObject m_jumperObject;
    public GameObject m_greenRunnerObject;
    public GameObject m_wingJumperObject;
    public int m_jumperCount;
    public int m_greenRunnerCount;
    public int m_wingJumperCount;
    public float m_delayJumper;
    public float m_delayGreenRunner;
    public float m_delayWingJumper;
    /// <summary>
    /// The countdowns start at 0, so all three kinds are checked on the first frame.
    /// </summary>
    private float m_delayCountJumper;
    private float m_delayCountGreenRunner;
    private float m_delayCountWingJumper;

    // Use this for initialization
    void Start ()
    {
		
	}

    void OnDestroy()
    {
        // Searches the whole scene, so it also removes enemies this spawner did not create.
        EnemyJumper[] Destroyable = FindObjectsOfType<EnemyJumper>();
        for (int i = 0; i < Destroyable.Length; i++)
        {
            if (Destroyable[i] != null)
            {
                Destroy(Destroyable[i].gameObject);
            }
        }

        EnemyBack[] DestroyableGreenRunner = FindObjectsOfType<EnemyBack>();
        for (int i = 0; i < DestroyableGreenRunner.Length; i++)
        {
            if (DestroyableGreenRunner[i] != null)
            {
                Destroy(DestroyableGreenRunner[i].gameObject);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // With a delay of 2, a count of 3 and one jumper alive, one spawns at once and another two
        // seconds later, then none until the total drops below 3. The timer resets even when the
        // scene is full, so a freed slot can wait up to a full delay.
        if (m_delayCountJumper <= 0)
        {
            m_delayCountJumper = m_delayJumper;
            // Counts every EnemyJumper in the scene, not only this spawner's, so several spawners
            // share one cap.
            int enemycount = FindObjectsOfType<EnemyJumper>().Length;
            if(m_jumperCount > enemycount)
            {
                Instantiate(m_jumperObject, transform.position, transform.rotation);
            }
        }
        m_delayCountJumper -= Time.deltaTime;

        if (m_delayCountGreenRunner <= 0)
        {
            m_delayCountGreenRunner = m_delayGreenRunner;
            int enemycount = FindObjectsOfType<EnemyBack>().Length;
            if (m_greenRunnerCount > enemycount)
            {
                Instantiate(m_greenRunnerObject, transform.position, transform.rotation);
            }
        }
        m_delayCountGreenRunner -= Time.deltaTime;

        if (m_delayCountWingJumper <= 0)
        {
            m_delayCountWingJumper = m_delayWingJumper;
            int enemycount = FindObjectsOfType<boss4enemywing>().Length;
            if (m_wingJumperCount > enemycount)
            {
                var wing = Instantiate(m_wingJumperObject, transform.position, transform.rotation);
                // Copies only the spawner's x scale, so a spawner with a negative x scale makes
                // the wing face the other way; y and z are set to 1.
                wing.transform.localScale = new Vector3(transform.localScale.x, 1, 1);
            }
        }
        m_delayCountWingJumper -= Time.deltaTime;
    }

    void DestroyAllObject()
    {
    }
}
