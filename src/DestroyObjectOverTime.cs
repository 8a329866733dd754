/*
 * Destroys its object once TimeToDie, counted down each frame, reaches zero, and can play the
 * attached AudioSource once after m_soundEffectOffset seconds.
 */
using UnityEngine;

public class DestroyObjectOverTime : MonoBehaviour {

	public float TimeToDie;
	public bool m_soundEffect;
	public float m_soundEffectOffset;
	private AudioSource m_audioSource;
	// Use this for initialization
	void Start () {
		m_audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_soundEffect) {
			// The lookup is retried each frame and the flag stays set until a source is found, so
			// the sound can start late rather than not at all.
			if (m_audioSource == null) {
				m_audioSource = GetComponent<AudioSource> ();
			}
			if (m_soundEffectOffset <= 0) {
				if(m_audioSource != null){
					m_soundEffect = false;
					m_audioSource.Play();
				}
			} else {
				m_soundEffectOffset -= Time.deltaTime;
			}
		}
		// A TimeToDie of zero or less destroys the object on its first Update.
		if (TimeToDie <= 0) {
			Destroy (this.gameObject);
		} else {
			TimeToDie -= Time.deltaTime;
		}
	}
}
