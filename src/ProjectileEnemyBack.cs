/*
 * Enemy projectile that is launched forward with a spin at start and removes itself and any parent
 * once off-screen. A level-2 shell destroys it unless that shell also carries an EnemyManager.
 */
using UnityEngine;

public class ProjectileEnemyBack : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    public float movespeed;
    public float spinningSpeed;
    private int m_level;
    public int GetLevel()
    {
        return m_level;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The level is set only here, so GetLevel returns 0 if it is called before Start runs.
        m_level = 2;
        myRigidBody = GetComponent<Rigidbody2D>();
        myRigidBody.AddRelativeForce(Vector2.up * movespeed, ForceMode2D.Impulse);
        myRigidBody.angularVelocity = spinningSpeed;
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
        if (transform.parent != null)
        {
            Destroy(transform.parent.gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Both the tag and level 2 must match; any other contact leaves the projectile alive.
        if (other.tag == "shelllevel2" && m_level == 2)
        {
            if(other.GetComponent<EnemyManager>() == null)
            {
                Destroy(gameObject);
            }
        }
        else
        {
        }
    }
}
