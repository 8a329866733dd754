using UnityEngine;

public class ProjectileEnemy : MonoBehaviour
{
    private Rigidbody2D myRigidBody;
    public float movespeed;
    public float spinningSpeed;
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
    /// <summary>
    /// Leaving every camera's view removes the shot and, if it has a parent, the whole parent
    /// object too.
    /// </summary>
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
    }
}
