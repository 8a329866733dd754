/*
 * When bridgeDestroy removes this part, it spawns the death effect at every non-null explosion
 * point. Only the effect at index 0 plays its AudioSource, giving at most one sound per part.
 */
using UnityEngine;

public class destroyPartBridge : MonoBehaviour {
	public Transform[] m_expPoints;
	public GameObject m_deathEffect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This only spawns effects; the caller destroys the GameObject.
	/// </summary>
	public void Destroy(){
		if (m_expPoints != null) {
			for(int i = 0; i < m_expPoints.Length; i++){
				if(m_expPoints[i] != null && m_deathEffect != null){
					GameObject exp = Instantiate(m_deathEffect, m_expPoints[i].transform.position, m_expPoints[i].transform.rotation);
					if(i == 0 && exp != null){
						AudioSource explosionSound = exp.GetComponent<AudioSource>();
						if(explosionSound != null){
							explosionSound.Play();
						}
					}
				}
			}
		}
	}
}
