/*
 * Drives a spinning projectile. Start launches it once with an impulse and a spin. The trigger
 * handler damages whichever enemy component the touched collider carries, then removes the
 * projectile. Shell-tagged targets only react when SetLevel has set a matching level. Leaving the
 * camera view, or hitting an Enemy- or Box-tagged target, also removes the parent object when
 * there is one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProjecttileBack : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    public float movespeed, spinningSpeed;

    /// <summary>
    /// Stays 0 unless SetLevel is called, so by default the shelllevel1-3 branches and the level-2
    /// EnemySphere branch never match.
    /// </summary>
    private int m_level;

    // Use this for initialization
    void Start ()
    {
        myRigidBody = GetComponent<Rigidbody2D>();
        // An impulse sets velocity at once. With movespeed 10 and a body mass of 1, the projectile
        // leaves at 10 units per second along its own up axis, so the spawn rotation sets the
        // direction.
        myRigidBody.AddRelativeForce(Vector2.up * movespeed,ForceMode2D.Impulse);
        // Rigidbody2D angular velocity is in degrees per second, so a spinningSpeed of 360 gives
        // one turn a second, counterclockwise when positive.
        myRigidBody.angularVelocity = spinningSpeed;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Runs once the renderer is no longer seen by any camera, including the editor's scene view
    /// camera.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
        // Destroy is deferred to the end of the frame, so transform can still be read here.
        if (transform.parent != null)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    public void SetLevel(int level)
    {
        m_level = level;
    }

    /// <summary>
    /// Plays only when an AudioSource is on this same object; otherwise it does nothing.
    /// </summary>
    public void PlaySoundEffect()
    {
        AudioSource SFX = GetComponent<AudioSource>();
        if (SFX != null)
        {
            SFX.Play();
        }
    }

    /// <summary>
    /// The checks are separate ifs, not else-ifs, and Destroy is deferred, so one contact can pass
    /// several branches. For example, an EnemySphere tag at level 2 destroys the projectile here
    /// and also deals damage in the later EnemySphere branch.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "MaxShootPoint")
        {
            Destroy(gameObject);
        }

        // A shell tag only reacts when its number equals m_level; on a mismatched level the
        // projectile passes through untouched. Any collider with the matching tag removes the
        // projectile, with or without an enemy component.
        if (other.tag == "shelllevel1" && m_level == 1)
        {
            if (other.GetComponent<EnemySphere>() != null)
            {
                other.GetComponent<EnemySphere>().TakeDamage();
                Destroy(gameObject);
            }
            else if (other.GetComponent<EnemySphereCannon>() != null)
            {
                other.GetComponent<EnemySphereCannon>().TakeDamage();
                Destroy(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        if (other.tag == "shelllevel2" && m_level == 2)
        {
            if (other.GetComponent<EnemySphere>() != null)
            {
                other.GetComponent<EnemySphere>().TakeDamage();
                Destroy(gameObject);
            }
            else if (other.GetComponent<EnemySphereCannon>() != null)
            {
                other.GetComponent<EnemySphereCannon>().TakeDamage();
                Destroy(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        if (other.tag == "shelllevel3" && m_level == 3)
        {
            if (other.GetComponent<EnemySphere>() != null)
            {
                other.GetComponent<EnemySphere>().TakeDamage();
                Destroy(gameObject);
            }
            else if (other.GetComponent<EnemySphereCannon>() != null)
            {
                other.GetComponent<EnemySphereCannon>().TakeDamage();
                Destroy(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        if (other.tag == "EnemySphere" && m_level == 2)
        {
            Destroy(gameObject);
        }

        // An object carrying more than one of these components takes damage from each of them in
        // one contact.
        if (other.tag == "Enemy")
        {
            if (other.GetComponent<EnemyManager>() != null)
            {
                other.GetComponent<EnemyManager>().TakeDamage();
                Destroy(gameObject);
                if (transform.parent != null)
                {
                    Destroy(transform.parent.gameObject);
                }
            }

            if (other.GetComponent<EnemyJumper>() != null)
            {
                other.GetComponent<EnemyJumper>().TakeDamage();
                Destroy(gameObject);
                if (transform.parent != null)
                {
                    Destroy(transform.parent.gameObject);
                }
            }

            if (other.GetComponent<EnemyBack>() != null)
            {
                other.GetComponent<EnemyBack>().TakeDamage();
                Destroy(gameObject);
                if (transform.parent != null)
                {
                    Destroy(transform.parent.gameObject);
                }
            }
        }

        if (other.tag == "EnemySphere")
        {
            if (other.GetComponent<EnemySphere>() != null)
            {
                other.GetComponent<EnemySphere>().TakeDamage();
                Destroy(gameObject);
            }

            if (other.GetComponent<EnemySphereCannon>() != null)
            {
                other.GetComponent<EnemySphereCannon>().TakeDamage();
                Destroy(gameObject);
            }
        }

        // Box hits also remove the parent, as Enemy hits do, while shell and EnemySphere hits
        // remove only the projectile.
        if (other.tag == "Box")
        {
            if (other.GetComponent<EnemyHoardBox>() != null)
            {
                other.GetComponent<EnemyHoardBox>().TakeDamage();
                Destroy(gameObject);
                if (transform.parent != null)
                {
                    Destroy(transform.parent.gameObject);
                }
            }

            if (other.GetComponent<EnemyGunBox>() != null)
            {
                other.GetComponent<EnemyGunBox>().TakeDamage();
                Destroy(gameObject);
                if (transform.parent != null)
                {
                    Destroy(transform.parent.gameObject);
                }
            }
            if (other.GetComponent<EnemyTurret>() != null)
            {
                other.GetComponent<EnemyTurret>().TakeDamage();
                Destroy(gameObject);
                if (transform.parent != null)
                {
                    Destroy(transform.parent.gameObject);
                }
            }
        }
    }
}
