/*
 * Shows this button only while the persistent save data still has continues. Pressing it spends
 * one continue, resets lives to 4 and reloads the level's scene.
 */
using UnityEngine;

public class continueButton : MonoBehaviour {
	private saveDataObject m_saveData;
	// Use this for initialization
	void Start () {
		m_saveData = FindObjectOfType<saveDataObject>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_saveData != null){
			if(m_saveData.m_currentContinueCount > 0){
				gameObject.SetActive(true);
			}
			else{
				gameObject.SetActive(false);
			}
		}
		else{
			m_saveData = FindObjectOfType<saveDataObject>();
		}
	}

	public void ButtonPress(){
		if (m_saveData != null) {
			m_saveData.m_currentContinueCount --;
			m_saveData.m_currentLiveCount = 4;
			// Example: with m_currentLevelNumber 3, this loads the scene "contra3".
			Application.LoadLevel("contra"+m_saveData.m_currentLevelNumber);
		}
	}
}
