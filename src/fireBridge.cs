/*
 * While this object is visible, two fires move back and forth horizontally at 2 units per second
 * inside its BoxCollider2D. Each fire keeps its own direction flag: true moves right and false
 * moves left. The first fire starts moving right and the second starts moving left.
 */
using UnityEngine;

public class fireBridge : MonoBehaviour {
	public Transform m_fire1;
	public Transform m_fire2;
	private float m_deltaX;
	private bool m_signFire1;
	private bool m_signFire2;
	private bool m_visible;
	// Use this for initialization
	void Start () {
		m_signFire1 = true;
		m_signFire2 = false;
		m_deltaX = 2.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_visible){
			m_signFire1 = moving(m_fire1, m_signFire1);
			m_signFire2 = moving(m_fire2, m_signFire2);
		}

	}

	bool moving(Transform fire, bool sign){
		if (fire != null){
			float delta = m_deltaX * Time.deltaTime;
			// The assignment keeps CalcSignFire's result, so a flipped direction is returned and
			// stored for the next frame.
			if(sign = CalcSignFire(fire, sign)){
				fire.transform.position = new Vector2(fire.transform.position.x + delta, fire.transform.position.y);
			}
			else{
				fire.transform.position = new Vector2(fire.transform.position.x - delta, fire.transform.position.y);	
			}
		}
		return sign;
	}

	bool CalcSignFire(Transform fire, bool sign){
		bool outsign = sign;
		// The direction flips only once a fire has passed an edge, so it can overshoot by one
		// frame's step. Example: with max x at 5, a fire at 5.03 moving right turns left.
		if (fire.position.x > GetComponent<BoxCollider2D>().bounds.max.x){
			outsign = false;
		}
		else if(fire.position.x < GetComponent<BoxCollider2D>().bounds.min.x){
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
