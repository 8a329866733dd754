/*
 * Plays the level music through a single AudioSource and forces landscape-left orientation. It
 * repeats the jungle clip while neither flag is set. After StageClear it switches once to the
 * non-looping stage-clear clip, and after BossMusic once to the looping boss clip. Other scripts
 * call these methods, and Update applies the change on the next frame.
 */
using UnityEngine;

public class levelStartScript : MonoBehaviour {

	public AudioClip m_jungleLoop;
	public AudioClip m_stageClear;
	public AudioClip m_bossMusic;
	private AudioSource m_audioSource;
	private bool m_stageClearFlag;
	private bool m_stagePlay;
	private bool m_bossPlay;
	private bool m_bossMusicFlag;

	void Start () {
		m_bossMusicFlag = false;
		m_stagePlay = false;
		m_bossPlay = false;
		m_stageClearFlag = false;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		m_audioSource = GetComponent<AudioSource>();
	}

	public void StageClear(){
		m_stageClearFlag = true;
	}

	public void BossMusic(){
		m_bossMusicFlag = true;
	}

	void Update () {
		if(!m_stageClearFlag && !m_bossMusicFlag){
			// Restarting the clip whenever it stops keeps the jungle track repeating without
			// setting loop.
			if(m_audioSource != null && !m_audioSource.isPlaying){
				m_audioSource.clip = m_jungleLoop;
				m_audioSource.Play();
			}
		}
		else{
			if(!m_bossMusicFlag){
				if(!m_stagePlay){
					m_audioSource.Stop();
					m_audioSource.clip = m_stageClear;
					m_audioSource.loop = false;
					m_audioSource.Play();
					m_stagePlay = true;
				}
			}
			if (m_bossMusicFlag) {
				if(!m_bossPlay){
					// Clearing the flag sends Update back to the first branch, where the looping
					// boss clip keeps isPlaying true. A later StageClear can still switch to the
					// stage-clear clip.
					m_bossMusicFlag = false;
					m_audioSource.Stop();
					m_audioSource.clip = m_bossMusic;
					m_audioSource.loop = true;
					m_audioSource.Play();
					m_bossPlay = true;
				}
			}
		}
	}
}
