/*
 * Each frame while on screen, sets a flame animator bool that is true only when the player's box
 * collider spans this object's x position horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlameTowerTrigger : MonoBehaviour
{

	private Animator m_animator;
	private bool m_flame;
	/// <summary>
	/// Picks which animator parameter is written: "flame" when false, "flameL" when true.
	/// </summary>
	public bool m_flameL;
	private bool m_visible;

	// Use this for initialization
	void Start ()
	{
		m_visible = false;
		m_animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_visible == true)
		{
			// The player is looked up again on every visible frame, so a missing player or
			// collider leaves the bool false.
			PlayerController playerController = FindObjectOfType<PlayerController>();
			GameObject player = playerController != null ? playerController.gameObject : null;
			
			m_flame = false;
			
			if(player != null)
			{
				BoxCollider2D playerCollider = player.GetComponent<BoxCollider2D>();
				
				if(playerCollider != null)
				{ 
					if(playerCollider.bounds.min.x <= transform.position.x)
					{
						if(playerCollider.bounds.max.x >= transform.position.x)
						{	
							m_flame = true;	
						}
					}
				}
			}
			if(m_flameL == false)
			{
				m_animator.SetBool("flame",m_flame);
			}
			else
			{
				m_animator.SetBool("flameL",m_flame);
			}
		}
	}
	private void OnBecameVisible()
	{
		m_visible = true;
	}
	
	private void OnBecameInvisible()
	{
		m_visible = false;
	}
}
