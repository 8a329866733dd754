/*
 * Drives three flame animators through a repeating three-step pattern while the object is on
 * screen. The visibility callbacks set a flag that gates Update. Update adds up frame time, and
 * once the total reaches 1.4 seconds it writes each animator's "flameState" integer for the
 * current step, advances the step and restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlameCycle : MonoBehaviour
{
	public GameObject m_flameHight;
	public GameObject m_flameMidle;
	public GameObject m_flameMidle2;
	
	private float m_delayFlame;
	private float m_delayFlameCount;
	/// <summary>
	/// Step index: 0 and 1 advance by one and 2 wraps to 0. Any other value matches no case, so no
	/// animator changes, but the timer still resets.
	/// </summary>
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
				switch(m_currentFlame)
				{
					case 0:
						m_flameHight.GetComponent<Animator>().SetInteger("flameState",1);
						
						m_flameMidle.GetComponent<Animator>().SetInteger("flameState",0);
						m_flameMidle2.GetComponent<Animator>().SetInteger("flameState",0);
						m_currentFlame++;
					break;
					case 1:
						m_flameHight.GetComponent<Animator>().SetInteger("flameState",0);
						
						m_flameMidle.GetComponent<Animator>().SetInteger("flameState",2);
						m_flameMidle2.GetComponent<Animator>().SetInteger("flameState",0);						
						m_currentFlame++;
					break;
					case 2:
						m_flameHight.GetComponent<Animator>().SetInteger("flameState",0);
						
						m_flameMidle.GetComponent<Animator>().SetInteger("flameState",0);
						m_flameMidle2.GetComponent<Animator>().SetInteger("flameState",2);	
						m_currentFlame = 0;
					break;
					
				}
				// The reset comes before this frame's deltaTime is added below, so the next step
				// is measured from this frame.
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
