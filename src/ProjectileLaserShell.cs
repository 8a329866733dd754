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
        // Exactly one projectile fires, at the shell's own pose, when Start runs.
        Instantiate(projectile, transform.position, transform.rotation);
        projectilesCount--;
        delayCounter = delay;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
