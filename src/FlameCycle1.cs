/*
 * Toggles one flame animator's "flameState" between 1 and 0 every 1.4 seconds of on-screen time,
 * using the same visibility-gated timer as the three-flame cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlameCycle1 : MonoBehaviour
{
	public GameObject m_flameHeight;	
	
	private float m_delayFlame;
	private float m_delayFlameCount;
	public int m_currentFlame;
	public int m_maxFlame;
	
	/// <summary>
	/// Stays at its default false until the renderer first becomes visible, because Start never
	/// sets it.
	/// </summary>
	private bool m_visible;

	// Use this for initialization
	void Start ()
	{
		m_delayFlame = 1.4f;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if(m_visible == true)
		{		
			if(m_delayFlame <= m_delayFlameCount)
			{		
				switch(m_currentFlame)
				{
					case 0:
						m_flameHeight.GetComponent<Animator>().SetInteger("flameState",1);
						m_currentFlame++;		
					break;
					case 1:
						m_flameHeight.GetComponent<Animator>().SetInteger("flameState",0);
						m_currentFlame = 0;
					break;					
				}
				m_delayFlameCount = 0;
			}
			m_delayFlameCount += Time.deltaTime;
		}
	}
	void OnBecameVisible() 
	{
        m_visible = true;
    }

    void OnBecameInvisible() 
	{
        m_visible = false;
    }
}
