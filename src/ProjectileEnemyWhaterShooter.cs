/*
 * Enemy water shot that flies forward with a spin, removes itself and any parent off-screen, and
 * vanishes on touching the player. At an explosion point a non-fragment shot bursts into an effect
 * and three fragment shots, then goes.
 */
using UnityEngine;

public class ProjectileEnemyWhaterShooter : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    public float movespeed;
    public float spinningSpeed;
    public GameObject m_expl;
    /// <summary>
    /// When true, the shot ignores explosion points and only the player contact removes it.
    /// </summary>
    public bool m_part;
    public GameObject m_partProjectile;
    // Start is called before the first frame update
    void Start()
    {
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
        if (other.tag == "Player")
        {
            Destroy(gameObject);
        }
        if(other.tag == "ExplosionPoint")
        {
            if (!m_part)
            {
                if (m_expl != null)
                {
                    Instantiate(m_expl, transform.position, transform.rotation);
                    // Fragments spawn only if an explosion effect is also set. Each fragment keeps
                    // the shot's x and y angles but takes a fixed z of 40, 0 or -40 degrees, not
                    // one turned with the shot.
                    if (m_partProjectile != null)
                    {
                        Instantiate(m_partProjectile, transform.position, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 40));
                        Instantiate(m_partProjectile, transform.position, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0));
                        Instantiate(m_partProjectile, transform.position, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, -40));
                    }
                }
                // A non-fragment shot is destroyed here even when no effect or fragments are set.
                Destroy(gameObject);
            }
        }
        
    }
}
