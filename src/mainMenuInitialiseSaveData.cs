/*
 * On the main menu, disables the in-game UI script and writes the starting values into the
 * persistent save data: 4 lives, 4 continues, level 0 and weapon type 10.
 */
using UnityEngine;

public class mainMenuInitialiseSaveData : MonoBehaviour {
	private saveDataObject m_saveDataObj;
	private uiGameScript m_uiGameScript;
	private bool m_initialise;
	// Use this for initialization
	void Start () {
		m_initialise = false;
		m_saveDataObj = FindObjectOfType<saveDataObject>();
		m_uiGameScript = FindObjectOfType<uiGameScript>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_uiGameScript == null) {
			m_uiGameScript = FindObjectOfType<uiGameScript>();
		}
		else{
			m_uiGameScript.enabled = false;
		}
		if (m_saveDataObj == null) {
			m_saveDataObj = FindObjectOfType<saveDataObject>();
		}
		else{
			// m_initialise stays false here, so these values are rewritten every frame while this
			// object runs.
			if(!m_initialise){
				m_saveDataObj.m_currentLiveCount = 4;
				m_saveDataObj.m_currentContinueCount = 4;
				m_saveDataObj.m_currentLevelNumber = 0;
				m_saveDataObj.m_currentWeaponType = 10;
			}
		}
	}
}
