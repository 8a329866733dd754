/*
 * Cycles four layered background sprites through levels and spawns a door prefab under a hit point
 * for each level. Other scripts call nextBackgroundElement to change the layering and read
 * upMovie. Update watches the level counter that those calls change and reacts once per new level.
 * From level 4 on, Update instead makes a one-time scene change: it removes a block, lowers the
 * ground and shifts the left solid block.
 */
using UnityEngine;

public class BackgroundSwitch : MonoBehaviour
{
    public GameObject[] levelBackgroundElements;
    /// <summary>
    /// Index, 0 to 3, of the background element currently brought to the front by
    /// nextBackgroundElement.
    /// </summary>
    int m_sortOrder;
    int m_level;
    public GameObject[] doors;
    public GameObject m_hitPoint;
    /// <summary>
    /// Last level for which Update spawned a door, so the same door is not spawned every frame.
    /// </summary>
    int m_lastLevel;
    public Transform m_ground;
    public GameObject m_solidBlock;
    public Transform m_leftSolidBLock;
    /// <summary>
    /// Set once the level-4 scene change has run, so that change happens a single time.
    /// </summary>
    bool m_flagMoveGround;
    public bool m_level4;
    // Start is called before the first frame update
    void Start()
    {
        m_flagMoveGround = false;
        m_lastLevel = 0;
        m_level = 0;
        m_sortOrder = 0;
        // Element 0 starts in front with the others stacked behind it; nextBackgroundElement then
        // raises them one at a time.
        levelBackgroundElements[0].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 4;
        levelBackgroundElements[1].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 3;
        levelBackgroundElements[2].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
        levelBackgroundElements[3].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
        // Level 0's door is spawned here because Update skips level 0.
        Instantiate(doors[0], m_hitPoint.transform);
    }

    // Update is called once per frame
    void Update()
    {
        if(m_level < 4)
        {
            if(m_lastLevel != m_level && m_level != 0)
            {
                m_lastLevel = m_level;
                Instantiate(doors[m_level], m_hitPoint.transform);
            }
        }
        else
        {
            // Runs once from level 4 on, and only after both transforms are assigned; until then
            // it is retried each frame. The ground drops 1.6 units when m_level4 is set, else 1.3,
            // and the left block moves 1.4 units left.
            if(m_leftSolidBLock != null && m_ground != null && m_flagMoveGround == false)
            {
                if (m_solidBlock != null)
                    Destroy(m_solidBlock);
                Debug.Log("enter");
                m_flagMoveGround = true;
                if (m_level4)
                    m_ground.position = new Vector3(m_ground.position.x, m_ground.position.y - 1.6f, m_ground.position.z);
                else
                    m_ground.position = new Vector3(m_ground.position.x, m_ground.position.y - 1.3f, m_ground.position.z);
                m_leftSolidBLock.position = new Vector3(m_leftSolidBLock.position.x - 1.4f, m_leftSolidBLock.position.y, m_leftSolidBLock.position.z);
                // Uses the level at that frame, so doors needs an entry at that index.
                Instantiate(doors[m_level], m_hitPoint.transform);
            }
        }
    }

    public bool upMovie()
    {
        if(m_level < 4)
            return true;
        else
            return false;
    }

    public void nextBackgroundElement()
    {
        if (m_level < 4)
        {
            // The element leaving the front drops to order m_sortOrder + 1 and the next one jumps
            // to 10. Example: with m_sortOrder 3, element 3 drops to 4, element 0 goes to 10,
            // m_sortOrder wraps to 0 and m_level rises, so every four calls advance one level.
            levelBackgroundElements[m_sortOrder].gameObject.GetComponent<SpriteRenderer>().sortingOrder = m_sortOrder + 1;
            if (m_sortOrder < 3)
            {
                levelBackgroundElements[m_sortOrder += 1].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 10;
            }
            else
            {
                m_sortOrder = 0;
                levelBackgroundElements[0].gameObject.GetComponent<SpriteRenderer>().sortingOrder = 10;
                m_level++;
            }
        }
        else
        {
            // From level 4 the backgrounds stay fixed and only the counter rises.
            m_level++;
        }
    }
}
