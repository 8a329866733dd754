/*
 * Shows the current level's name and stage number, then moves on to the next level's scene on a
 * key press or touch.
 */
using UnityEngine;
using UnityEngine.UI;

public class textAreaScript : MonoBehaviour {

	// Use this for initialization

	public Text m_textLevelName;
	public Text m_textLevelNumber;
	public Text m_textRestCount;	

	void Start () {
		
		m_textLevelName.text = "test";

		saveDataObject saveDataObj = GameObject.FindObjectOfType<saveDataObject>();
		if (saveDataObj != null) {
			
			// Numbers 0 to 7 each map to a fixed name; any other number keeps the "test" text set
			// above.
			if (saveDataObj.m_currentLevelNumber == 0) {
				m_textLevelName.text = "JUNGLE";
			} else if (saveDataObj.m_currentLevelNumber == 1) {
				m_textLevelName.text = "BASE1";
			} else if (saveDataObj.m_currentLevelNumber == 2) {
				m_textLevelName.text = "WHATERFALL";
			} else if (saveDataObj.m_currentLevelNumber == 3) {
				m_textLevelName.text = "BASE2";
			} else if (saveDataObj.m_currentLevelNumber == 4) {
				m_textLevelName.text = "SNOW FIELD";
			} else if (saveDataObj.m_currentLevelNumber == 5) {
				m_textLevelName.text = "ENERGY ZONE";
			} else if (saveDataObj.m_currentLevelNumber == 6) {
				m_textLevelName.text = "HANGAR";
			} else if (saveDataObj.m_currentLevelNumber == 7) {
				m_textLevelName.text = "ALIENS'S LAIR";
			} 

			// The stored number counts from zero, so level 2 shows "STAGE 3".
			int currentLevel = saveDataObj.m_currentLevelNumber + 1;
			m_textLevelNumber.text = "STAGE " + currentLevel;
		}
		
	}
	
	// Update is called once per frame
	void Update () {

		// GetKey is true on every frame the key is held, and touchCount on every frame a finger is
		// down.
		if (Input.GetKey(KeyCode.X) || Input.touchCount > 0) {
			saveDataObject saveDataObj = GameObject.FindObjectOfType<saveDataObject>();
			if (saveDataObj != null) {
				// The number rises before the load, so from level 2 the scene "contra3" is loaded.
				saveDataObj.m_currentLevelNumber++;
				Application.LoadLevel ("contra" + saveDataObj.m_currentLevelNumber);
			}
		}
	}
}
