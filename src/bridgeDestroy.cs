/*
 * Makes a bridge crumble piece by piece. Update sets the trigger once the player's x reaches the
 * left edge of the first part's collider. Destroy then removes one part roughly every half second,
 * playing its effects first, and removes this controller after the last part.
 */
using UnityEngine;

public class bridgeDestroy : MonoBehaviour {
	public GameObject m_startDestroyPoint;
	public GameObject[] m_part;
	private GameObject m_player;
	private float m_delayDestroy;
	private float m_delayDestroyCount;
	private bool m_startDestroy;
	private int m_indexPart;
	// Use this for initialization
	void Start () {
		m_indexPart = 0;
		m_startDestroy = false;
		m_delayDestroy = 0.5f;
		m_player = FindObjectOfType<PlayerController>().gameObject;
		if (m_part != null){
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_player == null){
			PlayerController playerController = FindObjectOfType<PlayerController>();
			if (playerController != null){
				m_player = playerController.gameObject;
			}
		}
		else{
			if (m_part != null){
				if (!m_startDestroy){
					if (m_part[0] != null){
						// The trigger uses the collider's min x, so the first part needs a
						// BoxCollider2D.
						if (m_player.transform.position.x >= m_part[0].GetComponent<BoxCollider2D>().bounds.min.x){
							m_startDestroy = true;
						}
					}
				}
			}
		}
		Destroy();
	}

	void Destroy(){
		if (m_startDestroy){
			// The counter resets after each removal. Example: with 3 parts, they go at about 0.5,
			// 1.0 and 1.5 seconds after the trigger.
			if(m_delayDestroy < m_delayDestroyCount){
				m_delayDestroyCount = 0.0f;
				// destroyPartBridge.Destroy only spawns the explosions; the next line removes the
				// part itself.
				m_part[m_indexPart].GetComponent<destroyPartBridge>().Destroy();
				Object.DestroyObject(m_part[m_indexPart]);
				if(m_indexPart < (m_part.Length - 1)){
					m_indexPart++;
				}
				else{
					// Removing this object after the last index stops any further Update calls.
					Destroy(this.gameObject);
				}
			}
			m_delayDestroyCount += Time.deltaTime;
		}
	}
}
