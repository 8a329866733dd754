/*
 * Alternates two flame animators every 1.4 seconds while visible: one gets "flameState" 2 while
 * the other gets 0, then they swap. The visibility callbacks gate Update, which counts deltaTime
 * and takes a step once the count reaches the delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlameCycle2 : MonoBehaviour
{
	public GameObject m_flameMidle;
	public GameObject m_flameMidle2;
	
	private float m_delayFlame;
	private float m_delayFlameCount;
	public int m_currentFlame;
	public int m_maxFlame;
	
	private bool m_visible;


	// Use this for initialization
	void Start ()
	{
		m_visible = false;
		m_delayFlame = 1.4f;
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if(m_visible == true)
		{		
			if(m_delayFlame <= m_delayFlameCount)
			{		
				// Two-step cycle where index 1 wraps to 0. Any other value changes nothing but
				// still restarts the timer.
				switch(m_currentFlame)
				{					
					case 0:						
						m_flameMidle.GetComponent<Animator>().SetInteger("flameState",2);
						m_flameMidle2.GetComponent<Animator>().SetInteger("flameState",0);
						m_currentFlame++;
					break;
					case 1:						
						m_flameMidle.GetComponent<Animator>().SetInteger("flameState",0);
						m_flameMidle2.GetComponent<Animator>().SetInteger("flameState",2);	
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
