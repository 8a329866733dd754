/*
 * When a collider tagged Player enters the trigger, the power-up passes its type to whichever
 * player controller that collider carries, then removes itself.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public int type;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerControllerBack playerBack = other.GetComponent<PlayerControllerBack>();
            PlayerController player = other.GetComponent<PlayerController>();
            // PlayerController is preferred when both are present, and the power-up is destroyed
            // even when neither controller is found.
            if (player != null)
            {
                other.GetComponent<PlayerController>().ChangeWeapon(type);
            }
            else if (playerBack != null)
            {
                other.GetComponent<PlayerControllerBack>().ChangeWeapon(type);
            }
            Destroy(gameObject);
        }
    }
}
