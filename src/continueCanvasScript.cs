/*
 * Sets up the continue screen. It shows the AdMob ad once, hides the in-game UI object each frame,
 * and hides the continue button while no save data object exists. Any reference missing at Start
 * is searched for again on later frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class continueCanvasScript : MonoBehaviour {
	public Button m_end;
	public Button m_continue;
	private saveDataObject m_saveDataObj;
	private uiGameScript m_uiGameScript;
	private AdMob m_adMob;
	private bool m_showAdMobFlag;
	// Use this for initialization
	void Start () {
		m_showAdMobFlag = false;
		m_adMob = FindObjectOfType<AdMob>();
		m_saveDataObj = FindObjectOfType<saveDataObject>();
		m_uiGameScript = FindObjectOfType<uiGameScript>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_adMob != null) {
			if(!m_showAdMobFlag){
				// The flag keeps Show to a single call even though Update runs every frame.
				m_adMob.Show();
				m_showAdMobFlag = true;
			}
		}
		else{
			m_adMob = FindObjectOfType<AdMob>();
		}
		if (m_uiGameScript == null) {
			m_uiGameScript = FindObjectOfType<uiGameScript>();
		}
		else{
			m_uiGameScript.gameObject.SetActive(false);
		}
		if (m_saveDataObj == null) {
			if(m_continue != null){
				// With no save data there is no continue count to spend, so the continue option is
				// hidden.
				m_continue.gameObject.SetActive(false);
			}
			else{
				
			}
			m_saveDataObj = FindObjectOfType<saveDataObject>();
		}
		else{
		}
	}
}
