/*
 * Carries the player along with a platform that other code moves sideways through MovingX. The
 * trigger callbacks keep the collider of an object tagged "Player" while it is inside the trigger.
 * MovingX shifts the platform by hsp, and when that collider's bottom lies within the platform's
 * height it shifts m_player by the same amount. Update runs the same test only to log.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingPlatform : MonoBehaviour
{
	
	/// <summary>
	/// The object that MovingX shifts. It is assigned outside this script, while the collider being
	/// tested comes from the trigger events.
	/// </summary>
	public GameObject m_player;
	
	private Collider2D m_playerCollider;
	
	// Use this for initialization
	void Start ()
	{
	}
		
	public void MovingX( float hsp)
	{
		transform.position = new Vector2(transform.position.x + hsp, transform.position.y);
		
		if(m_playerCollider != null)
		{
			if(m_playerCollider.bounds.min.y <= gameObject.GetComponent<BoxCollider2D>().bounds.max.y)
			{
				if(m_playerCollider.bounds.min.y > gameObject.GetComponent<BoxCollider2D>().bounds.min.y)
				{
					// Passes if either x edge is inside the platform; for example, a player
					// hanging over only the right side still passes.
					if(m_playerCollider.bounds.min.x >= gameObject.GetComponent<BoxCollider2D>().bounds.min.x || m_playerCollider.bounds.max.x <= gameObject.GetComponent<BoxCollider2D>().bounds.max.x)
					{
						m_player.transform.position = new Vector2(m_player.transform.position.x + hsp, m_player.transform.position.y);
					}
					
				}
			
			}
		}
	}
	

	// Update is called once per frame
	void Update ()
	{
		if(m_playerCollider != null)
		{
			if(m_playerCollider.bounds.min.y <= gameObject.GetComponent<BoxCollider2D>().bounds.max.y)
			{
				if(m_playerCollider.bounds.min.y > gameObject.GetComponent<BoxCollider2D>().bounds.min.y)
				{
					if(m_playerCollider.bounds.min.x >= gameObject.GetComponent<BoxCollider2D>().bounds.min.x || m_playerCollider.bounds.max.x <= gameObject.GetComponent<BoxCollider2D>().bounds.max.x)
					{
						Debug.Log("Vhoj");
					}
					
				}
			}
		}
	}
	
	//Aplly moving platform makes sure the objescts in position move correctly with the doing the trigger enter and exit 
	void OnTriggerEnter2D(Collider2D other)
	{		
		if(other.tag == "Player")
		{
			m_playerCollider = other;
			Debug.Log("OnTriggerEnter2D");
		}	
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			m_playerCollider = null;
			Debug.Log("OnTriggerExit2D");
		}
	}
	void OnTriggerStay2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			Debug.Log("OnTriggerStay2D");
		}
	}
}
