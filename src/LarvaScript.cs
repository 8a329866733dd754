/*
 * Moves an enemy toward the player along one axis at a time, choosing a direction every 1.1
 * seconds and rotating to face it. It starts drifting diagonally down-left, finds the player again
 * if the reference becomes null, and destroys itself when it goes off screen.
 */
using UnityEngine;
using UnityEngine.UI;


public class LarvaScript : MonoBehaviour
{

	private Rigidbody2D m_myBody;
	private float m_speed;
	/// <summary>
	/// 0 is the starting state; 1 means left, 2 right, 3 up and 4 down.
	/// </summary>
	private int m_direction;		
	private GameObject m_player;
	
	private float m_delayMove;
	private float m_delayMoveCount;
	
		
	// Use this for initialization
	void Start ()
	{
		m_delayMove = 1.1f;
		m_direction = 0;
		m_speed = 3f;
		m_myBody  = GetComponent <Rigidbody2D> ();
		// Requires a PlayerController in the scene at start; after that, Update looks it up again
		// only when the stored object is null.
		m_player = FindObjectOfType<PlayerController>().gameObject;
		
		m_myBody.velocity = new Vector2(-1 * m_speed / 2, -1 * m_speed / 2);
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(m_player == null)
		{
			PlayerController playerController = FindObjectOfType<PlayerController>();
			if(playerController != null)
				m_player = playerController.gameObject;
		}
		else
		{
			if(m_delayMove <= m_delayMoveCount)
			{
				m_delayMoveCount = 0;
				
				// Horizontal turns are tried first, and each axis is skipped while the larva
				// already moves along it, so the axes alternate. For example, after moving left
				// toward a player that is also higher, both x branches are skipped and it turns
				// up. The old cross-axis speed is cut to a quarter.
				if((m_player.transform.position.x < transform.position.x) && (m_direction != 1 && m_direction != 2))
				{
					m_myBody.velocity = new Vector2(-1 * m_speed, m_myBody.velocity.y / 4);	
					transform.rotation = Quaternion.Euler(0f,0f,0f);
					m_direction = 1;
				}
				else if((m_player.transform.position.x > transform.position.x) && (m_direction != 2 && m_direction != 1))
				{
					transform.rotation = Quaternion.Euler(0f,0f,180f);
					m_direction = 2;
					m_myBody.velocity = new Vector2(m_speed, m_myBody.velocity.y / 4);	
				}
				else if((m_player.transform.position.y > transform.position.y) && (m_direction != 3 && m_direction != 4))
				{
					transform.rotation = Quaternion.Euler(0f,0f,270f);
					m_direction = 3;
					m_myBody.velocity = new Vector2(m_myBody.velocity.x / 4, m_speed);	
				}
				else if((m_player.transform.position.y < transform.position.y) && (m_direction != 4 && m_direction != 3))
				{
					transform.rotation = Quaternion.Euler(0f,0f,90f);
					m_direction = 4;
					m_myBody.velocity = new Vector2(m_myBody.velocity.x / 4, -1 * m_speed);	
				}
				else
				{
					transform.rotation = Quaternion.Euler(0f,0f,90f);
					m_direction = 4;
					m_myBody.velocity = new Vector2(m_myBody.velocity.x / 4, -1 * m_speed);
				}
			}
			m_delayMoveCount += Time.deltaTime;
		}
	}
	
	void OnBecameInvisible() 
	{
        Destroy(this.gameObject);
    }
}
