using UnityEngine;

/// <summary>
/// Side-view player projectile. It flies along its local up, spins, and sends TakeDamage to the
/// enemy or box it hits.
/// </summary>
public class Projecttile : MonoBehaviour
{
    public float movespeed, spinningSpeed;

    void Start()
    {
        Rigidbody2D l_rigidBody = GetComponent<Rigidbody2D>();
        // One impulse along the local up axis, so the rotation at spawn sets the direction.
        l_rigidBody.AddRelativeForce(Vector2.up * movespeed, ForceMode2D.Impulse);
        // Degrees per second.
        l_rigidBody.angularVelocity = spinningSpeed;
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
        if (transform.parent != null)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    public void PlaySoundEffect()
    {
        AudioSource l_audio = GetComponent<AudioSource>();
        if (l_audio != null)
        {
            l_audio.Play();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "MaxShootPoint")
        {
            Destroy(gameObject);
        }
        // Every script on the hit object with a TakeDamage method receives it.
        else if (other.tag == "Enemy" || other.tag == "Box")
        {
            other.SendMessage("TakeDamage", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
            if (transform.parent != null)
            {
                Destroy(transform.parent.gameObject);
            }
        }
    }
}
