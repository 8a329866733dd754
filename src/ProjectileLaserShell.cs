using UnityEngine;

public class ProjectileLaserShell : MonoBehaviour
{
    public GameObject projectile;
    public float delay;
    private float delayCounter;
    public int projectilesCount;
    // Start is called before the first frame update
    void Start()
    {
        // The first part of the beam fires at the shell's own pose when Start runs; Update fires
        // the rest, one each delay.
        Instantiate(projectile, transform.position, transform.rotation);
        projectilesCount--;
        delayCounter = delay;
    }

    // Update is called once per frame
    void Update()
    {
        delayCounter -= Time.deltaTime;
        if (delayCounter <= 0)
        {
            // The next part fires at the shell's pose; once none remain the shell goes.
            if (projectilesCount > 0)
            {
                Instantiate(projectile, transform.position, transform.rotation);
                projectilesCount--;
                delayCounter = delay;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
