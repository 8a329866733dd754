/*
 * Shows up to three life medals from the saved life count, searching for the save object every
 * frame until it exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiGameScript : MonoBehaviour {

	// Use this for initialization
	public Image[] m_medals;
	saveDataObject m_saveDataObject;

	void Start () {
		
		m_saveDataObject = GameObject.FindObjectOfType<saveDataObject> ();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (m_saveDataObject != null) {

			if (m_saveDataObject.m_currentLiveCount > 0) {

				if (m_medals != null && m_medals.Length > 2) {
					for (var i = 0; i < 3; i++) {
						if (m_medals [i] != null) {
							// One life is not shown as a medal: with 3 lives medals 0 and 1 are
							// shown and medal 2 is hidden.
							if (m_saveDataObject.m_currentLiveCount - 1 > i) {
								m_medals [i].enabled = true;
							} else {
								m_medals [i].enabled = false;
							}
						}
					}
				}
			} else {
			}	
		} else {
			m_saveDataObject = GameObject.FindObjectOfType<saveDataObject> ();
		}
	
	}
}
