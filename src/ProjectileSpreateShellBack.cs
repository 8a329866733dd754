/*
 * Back-side spread shell that reads the shell level from a PlayerControllerBack in the scene. In
 * Start it fires up to five ProjecttileBack copies in a fan, gives each that level, and destroys
 * itself. Each shot is skipped once ten ProjecttileBack objects exist, with the count taken again
 * before every shot, so a nearly full scene gets only the first shots of the fan.
 */
using UnityEngine;

public class ProjectileSpreateShellBack : MonoBehaviour
{
    public GameObject projectile;
    public float range;
    Vector3 rot;
    /// <summary>
    /// Level 2 is kept when no PlayerControllerBack is found.
    /// </summary>
    int m_shellLevel = 2;
    // Start is called before the first frame update
    void Start()
    {
        var player = FindObjectOfType<PlayerControllerBack>();
        if(player != null)
        {
            // The level is read before any shot is spawned, so every copy in one fan gets the same
            // value.
            m_shellLevel = player.GetShellLevel();
        }
        rot = transform.localEulerAngles;
        if (FindObjectsOfType<ProjecttileBack>().Length < 10)
        {
            var bullet = Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z));
            if (bullet != null)
            {
                var projectileScript = bullet.GetComponent<ProjecttileBack>();
                if (projectileScript != null)
                {
                    projectileScript.SetLevel(m_shellLevel);
                    // Only the centre shot plays its sound effect; the side shots only receive the
                    // level.
                    projectileScript.PlaySoundEffect();
                }
            }
        }
        if (FindObjectsOfType<ProjecttileBack>().Length < 10)
        {
            // Side shots fire in the order minus range, plus range, minus twice range, plus twice
            // range from the shell's z. With range 10 and z 0 the fan is 0, -10, 10, -20, 20.
            var bullet = Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z - range));
            if (bullet != null)
            {
                var projectileScript = bullet.GetComponent<ProjecttileBack>();
                if (projectileScript != null)
                {
                    projectileScript.SetLevel(m_shellLevel);
                }
            }
        }
        if (FindObjectsOfType<ProjecttileBack>().Length < 10)
        {
            var bullet = Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z + range));
            if (bullet != null)
            {
                var projectileScript = bullet.GetComponent<ProjecttileBack>();
                if (projectileScript != null)
                {
                    projectileScript.SetLevel(m_shellLevel);
                }
            }
        }
        if (FindObjectsOfType<ProjecttileBack>().Length < 10)
        {
            var bullet = Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z - range * 2));
            if (bullet != null)
            {
                var projectileScript = bullet.GetComponent<ProjecttileBack>();
                if (projectileScript != null)
                {
                    projectileScript.SetLevel(m_shellLevel);
                }
            }
        }
        if (FindObjectsOfType<ProjecttileBack>().Length < 10)
        {
            var bullet = Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z + range * 2));
            if (bullet != null)
            {
                var projectileScript = bullet.GetComponent<ProjecttileBack>();
                if (projectileScript != null)
                {
                    projectileScript.SetLevel(m_shellLevel);
                }
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Sets the level on the ProjecttileBack of the projectile reference itself, not on any spawned
    /// copy. Copies made in Start are then given m_shellLevel anyway.
    /// </summary>
    public void SetLevel(int level)
    {
        projectile.GetComponent<ProjecttileBack>().SetLevel(level);
    }
}
