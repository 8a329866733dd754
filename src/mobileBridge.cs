/*
 * While visible, moves the rock back and forth along x at 2 units per second by passing a signed
 * step to its MovingPlatform. The direction flips once the rock passes either edge of this
 * object's BoxCollider2D.
 */
using UnityEngine;

public class mobileBridge : MonoBehaviour {
	
	public GameObject m_rockObj;
	private float m_deltaX;
	private bool m_visible;
	/// <summary>
	/// Defaults to false, so the rock starts out moving left.
	/// </summary>
	private bool m_sign;
	
	// Use this for initialization
	void Start () {
		m_deltaX = 2.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_visible) {
			m_sign = moving(m_sign);
		}
		else{
			
		}
	}
	
	bool moving(bool sign){
		if (m_rockObj != null) {
			float delta = m_deltaX * Time.deltaTime;
			// The assignment keeps the recalculated direction, and a false direction negates the
			// step. Example: at 60 frames per second the step is about 0.033, sent as -0.033 while
			// moving left.
			if(!(sign = CalcSignRock(sign))){
				delta *= -1;
			}
			else{
				
			}
			m_rockObj.GetComponent<MovingPlatform>().MovingX(delta);
		}
		return sign;
	}
	
	bool CalcSignRock(bool sign){
		bool outsign = sign;
		if (m_rockObj.transform.position.x > GetComponent<BoxCollider2D>().bounds.max.x) {
			outsign = false;
		} else if (m_rockObj.transform.position.x < GetComponent<BoxCollider2D>().bounds.min.x) {
			outsign = true;
		}
		return outsign;
	}
	
	void OnBecameVisible(){
		m_visible = true;
	}
	
	void OnBecameInvisible(){
		m_visible = false;
	}
}
