/*
 * Enemy plasma ball that flies forward with a spin and removes itself and any parent once
 * off-screen. It takes three hits to die, leaving its death effect behind, and vanishes on
 * touching the player.
 */
using UnityEngine;

public class ProjectileEnemyPlasmaBall : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    public float movespeed;
    public float spinningSpeed;
    float currentHealth;
    public GameObject deathEffect;

    // Start is called before the first frame update
    void Start()
    {
        // Health counts hits: 3, 2, 1, 0, so the third TakeDamage call triggers Die.
        currentHealth = 3;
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
    public void TakeDamage()
    {
        // With no deathEffect set the ball ignores all damage, and once health reaches zero
        // further calls do nothing.
        if (deathEffect != null && currentHealth > 0)
        {
            currentHealth--;
            if (currentHealth <= 0)
            {
                Die();
            }
        }

    }
    public void Die()
    {
        Destroy(GetComponent<CircleCollider2D>());
        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<BoxCollider2D>());
        if (deathEffect != null)
        {
            // The effect spawns at the ball's own position and rotation before the ball itself is
            // destroyed.
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Destroy(gameObject);
        }
        
    }
}
