/*
 * Spread shell that, in Start, fires up to five copies of projectile in a fan and then destroys
 * itself. Each shot is skipped once ten Projecttile objects exist.
 */
using UnityEngine;

public class ProjectileSpreatShell : MonoBehaviour
{
    public GameObject projectile;
    public float range;
    Vector3 rot;
    // Start is called before the first frame update
    void Start()
    {
        rot = transform.localEulerAngles;
        // The count is taken again before every shot. If each copy carries Projecttile and eight
        // already exist, only the centre and first side shot fire.
        if (FindObjectsOfType<Projecttile>().Length < 10)
        {
            var bullet = Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z));
            if(bullet != null)
            {
                var projectileScript = bullet.GetComponent<Projecttile>();
                if(projectileScript != null)
                {
                    // Only the centre shot plays its sound, so a full fan makes one sound.
                    projectileScript.PlaySoundEffect();
                }
            }
        }
        if (FindObjectsOfType<Projecttile>().Length < 10)
        {
            // Side shots sit range, then twice range, degrees either way from the shell's z. With
            // range 15 and z 90 they fire at 90, 75, 105, 60, 120.
            Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z - range));
        }
        if (FindObjectsOfType<Projecttile>().Length < 10)
        {
           Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z + range));
        }
        if (FindObjectsOfType<Projecttile>().Length < 10)
        {
           Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z - range * 2));
        }
        if (FindObjectsOfType<Projecttile>().Length < 10)
        {
           Instantiate(projectile, transform.position, Quaternion.Euler(rot.x, rot.y, rot.z + range * 2));
        }
        Destroy(gameObject);
    }

}
