using UnityEngine;

/// <summary>
/// Returns to the main menu.
/// </summary>
public class endButton : MonoBehaviour {
	private saveDataObject m_saveData;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ButtonPress(){
		Application.LoadLevel("mainMenu");
	}
}
